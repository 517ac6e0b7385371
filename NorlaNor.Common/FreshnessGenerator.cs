/*
 * Encodes the current UTC time to the millisecond as a 17-digit, time-ordered long.
 */
using System;

namespace NorlaNor.Common
{
    public class FreshnessGenerator
    {
        public static long Generate()
        {
            string timestamp = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff");

            return Int64.Parse(timestamp);
        }
    }
}
