/*
 * Keeps a single positive "freshness" number in local settings under the General section, and only
 * ever lets the stored value grow. Writes are serialized per instance, while reads go straight to
 * the settings store.
 */
using NorlaNor.Windows.App.Data;
using NLog;
using System;
using System.Runtime.CompilerServices;

namespace NorlaNor.Windows.App
{
    public class FreshnessManager : IFreshnessManager
    {
        protected const string SectionName = "General";
        protected const string FreshnessKey = "Freshness";

        private readonly ILocalSettingsManager _localSettingsManager;

        protected readonly Logger logger = LogManager.GetCurrentClassLogger();

        public FreshnessManager(ILocalSettingsManager localSettingsManager)
        {
            _localSettingsManager = localSettingsManager;
        }

        /// <summary>
        /// Synchronized locks the instance, so the read-compare-write below cannot interleave with
        /// another UpdateFreshness call on this object. For example, with 100 stored, an update of
        /// 90 returns without writing, and an update of 150 writes 150.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void UpdateFreshness(long freshness)
        {
            logger.Debug($"Writing freshness: {freshness}");

            // Zero or negative values throw before the store is touched.
            if (freshness <= 0)
            {
                throw new ArgumentException("Freshness must be > 0");
            }

            var oldFreshness = GetFreshness();
            logger.Debug($"Current freshness: {oldFreshness}.");

            if (oldFreshness >= freshness)
            {
                return;
            }

            _localSettingsManager.WriteLong(SectionName, FreshnessKey, freshness);
        }

        public long GetFreshness()
        {
            return _localSettingsManager.GetLong(SectionName, FreshnessKey);
        }
    }
}
