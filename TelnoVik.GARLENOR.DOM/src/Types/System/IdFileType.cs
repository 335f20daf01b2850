using TelnoVik.GARLENOR.DOM.FastChecker;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM.Types.System
{
	public class IdFileType : AtomType
	{
		public IdFileType(TypeDescription typeDescription) : base(typeDescription)
		{
		}

		protected override CheckResult CheckValue(string value)
		{
            // Alternation binds loosest, so both prefix branches are grouped and the whole
            // value is anchored at the start and the end.
            if (MatchRegExp(value, "^((\\d{10}\\*{2}\\d{9})|(\\d{12}\\*{9}))\\d{14}$")) return new CheckResult();
            else return new CheckResult("ИдФайл " + value + " не соответствует формату", ErrorLevel.Error);
		}
	}
}
