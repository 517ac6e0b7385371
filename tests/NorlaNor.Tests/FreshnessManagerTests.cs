/*
 * Checks that the stored freshness stamp only moves forward, that zero is refused, and that a
 * second manager over the same files reads back the kept stamp.
 */
namespace NorlaNor.Tests
{
    using System;
    using NorlaNor.Common;
    using NorlaNor.Windows.App;
    using Xunit;

    public class FreshnessManagerTests
    {
        [Fact]
        public void KeepsOnlyANewerStampAndRefusesOneNotAboveZero()
        {
            var localFilesManager = new LocalFilesManager();
            var freshnessManager = new FreshnessManager(new LocalSettingsManager(localFilesManager));
            // One above both the stored stamp and a newly generated one, so the first update is
            // surely newer and is kept.
            long stamp = Math.Max(freshnessManager.GetFreshness(), FreshnessGenerator.Generate()) + 1;

            freshnessManager.UpdateFreshness(stamp);
            freshnessManager.UpdateFreshness(stamp - 1);

            Assert.Equal(stamp, freshnessManager.GetFreshness());
            Assert.Throws<ArgumentException>(() => freshnessManager.UpdateFreshness(0));
            Assert.Equal(stamp, new FreshnessManager(new LocalSettingsManager(localFilesManager)).GetFreshness());
        }
    }
}
