/*
 * Checks a tested string against a fixed constant, optionally ignoring case, and throws a
 * SatisfyException quoting both values on mismatch.
 */
namespace TelnoVik.GARLENOR.Core.Text
{
    public class ConstantStringPattern : StringPattern
    {
        public ConstantStringPattern([NotNull] string constant)
            : this(constant, false)
        {
        }

        public ConstantStringPattern([NotNull] string constant, bool ignoreCase)
        {
            this.constant = constant;
            this.ignoreCase = ignoreCase;
        }

        public override void Check(string testedString)
        {
            // Any nonzero comparison result is a mismatch; in the message each value ends with '<'
            // so trailing spaces stay visible.
            if (string.Compare(testedString, constant, ignoreCase) != 0)
                throw new SatisfyException(string.Format("Значения не совпадают.\nШаблонное значение:{0}<\nТекущее значение:  {1}<", FormatText(constant), FormatText(testedString)));
        }

        public override string ToString()
        {
            return string.Format("константа {0}", constant);
        }

        private readonly string constant;
        private readonly bool ignoreCase;
    }
}
