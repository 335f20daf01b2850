/*
 * Substitutes a form version into '{gfv}' and the version divided by 100 into '{gf}', e.g. 123456
 * gives '123456' and '1234'; null input stays null.
 */
namespace Kontur.FormsClassification.Core.Tools
{
	public class MaskReplacer
	{
		private static string ReplaceMask(string input, string mask, string value)
		{
			return string.IsNullOrEmpty(mask) ? input : input?.Replace("{" + mask + "}", value);
		}

		public static string ReplaceGfv(string input, int gfv)
		{
			return ReplaceMask(input, "gfv", gfv.ToString());
		}

		public static string ReplaceGf(string input, int gfv)
		{
			return ReplaceMask(input, "gf", (gfv / 100).ToString());
		}
	}
}
