/*
 * Cuts a string to at most length characters, so "abcdef".Truncate(3) gives "abc".
 */
namespace NorlaNor.Common
{
    public static class StringExtensions
    {
        public static string Truncate(this string s, int length)
        {
            // A null s throws here, and any negative length reaches Substring, which throws.
            if (s.Length > length)
            {
                return s.Substring(0, length);
            }
            else
            {
                return s;
            }
        }
    }
}
