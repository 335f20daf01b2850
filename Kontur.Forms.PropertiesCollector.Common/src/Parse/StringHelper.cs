namespace Kontur.Forms.PropertiesCollector.Common.Parse
{
    public static class StringHelper
    {
        /// <summary>
        /// Substring that never throws: the bounds are cut to the string, and a null string gives null.
        /// </summary>
        public static string SafeSubstring(string value, int start, int length)
        {
            if (value == null)
                return null;
            if (start < 0)
                start = 0;
            if (start >= value.Length || length <= 0)
                return string.Empty;
            if (start + length > value.Length)
                length = value.Length - start;
            return value.Substring(start, length);
        }
    }
}
