/*
 * Wraps a single long value so it can travel as a payload.
 */
namespace NorlaNor.Common
{
    public class Numeric : IApiReturnData
    {
        public long Value;

        public Numeric(long value)
        {
            Value = value;
        }
    }
}
