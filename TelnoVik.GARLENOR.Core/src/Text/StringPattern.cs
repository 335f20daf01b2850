namespace TelnoVik.GARLENOR.Core.Text
{
    /// <summary>
    /// A check on a string: Check returns when the string fits and throws SatisfyException when it does not.
    /// </summary>
    public abstract class StringPattern
    {
        public abstract void Check(string testedString);

        /// <summary>
        /// Shows a value in a message: null as "null", line breaks and tabs as \r, \n and \t, so the value stays on one line.
        /// </summary>
        [NotNull]
        protected static string FormatText([CanBeNull] string text)
        {
            if(text == null)
                return "null";
            return text.Replace("\r", @"\r").Replace("\n", @"\n").Replace("\t", @"\t");
        }
    }
}
