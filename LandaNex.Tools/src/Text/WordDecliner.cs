/*
 * Picks a suffix for a root word from a count, looking at the last two digits first and then at
 * the last digit.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Text
{
	public class WordDecliner : IWordDecliner
	{
		public string GetSuitable(string root, int subjectsCount, string suffixForOne, string suffixForTwo, string suffixForTen)
		{
			if(root == null)
				throw new ArgumentNullException("root");
			if(suffixForOne == null)
				throw new ArgumentNullException("suffixForOne");
			if(suffixForTwo == null)
				throw new ArgumentNullException("suffixForTwo");
			if(suffixForTen == null)
				throw new ArgumentNullException("suffixForTen");
			return root + GetSuffix(subjectsCount, suffixForOne, suffixForTwo, suffixForTen);
		}

		private string GetSuffix(int subjectsCount, string suffixForOne, string suffixForTwo, string suffixForTen)
		{
			int module100 = subjectsCount % 100;
			// Examples: 12 and 112 give suffixForTen, 21 gives suffixForOne, 23 gives
			// suffixForTwo, and 25 and 10 give suffixForTen.
			if (module100 > 10 && module100 < 20)
				return suffixForTen;
			int module10 = subjectsCount % 10;
			if (module10 == 0 || module10 > 4)
				return suffixForTen;
			return module10 == 1 ? suffixForOne : suffixForTwo;
		}
	}
}
