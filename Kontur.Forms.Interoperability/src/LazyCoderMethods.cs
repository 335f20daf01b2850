namespace Kontur.Forms.Interoperability
{
    /// <summary>
    /// Small static helpers that generated collectors call instead of emitting the same IL inline.
    /// </summary>
    public static class LazyCoderMethods
    {
        public static string StringValueOrEmpty(string value)
        {
            return value ?? string.Empty;
        }

        public static T GetValueOrDefault<T>(T? value) where T : struct
        {
            return value.GetValueOrDefault();
        }

        public static bool HasValue<T>(T? value) where T : struct
        {
            return value.HasValue;
        }
    }
}
