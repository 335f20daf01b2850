/*
 * Extension and static helpers for building text: joining while skipping empty parts, appending
 * lines, lower-casing a first letter, choosing Russian noun endings from a count, listing Guids
 * for SQL, and testing for non-whitespace content.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public static class TextHelper
{
	public static string AppendLine(this string sourceString, string lineString)
	{
		// An empty part is dropped rather than producing a blank line; otherwise the source goes
		// through AddFinalDot before the newline and the new line is appended unchanged.
		if(string.IsNullOrEmpty(lineString))
			return sourceString;

		if(string.IsNullOrEmpty(sourceString))
			return lineString;

		return sourceString.AddFinalDot() + Environment.NewLine + lineString;
	}

	public static string Join(string delimeter, params string[] strings)
	{
		return Join(delimeter, (IEnumerable<string>)strings);
	}

	public static string Join(string delimeter, IEnumerable<string> strings)
	{
		// Null and empty parts are removed first, so no delimiter is doubled: Join(",", "a", "",
		// null, "b") gives "a,b". Whitespace-only parts are kept.
		return string.Join(delimeter, RemoveNullsOrEmpties(strings));
	}

	public static string ToLowerFirstChar(string sourceString)
	{
		if(string.IsNullOrEmpty(sourceString))
			throw new ArgumentException("sourceString");
		var sourceChars = sourceString.ToCharArray();
		// Only the first character changes, lower-cased with the current culture; the rest of the
		// string is copied as is.
		sourceChars[0] = char.ToLower(sourceChars[0]);
		return new string(sourceChars);
	}

	[Obsolete("jsmith. Use IWordDecliner.GetSuitable")]
	public static string GetWordSuffix(int i)
	{
		return GetWordSuffix(i, string.Empty, "а", "ов");
	}

	[Obsolete("jsmith. Use IWordDecliner.GetSuitable")]
	public static string GetWordSuffix(int i, string suffixForOne, string suffixForTwo, string suffixForTen)
	{
		// Example: 1, 21 and 101 give suffixForOne; 2 to 4 and 22 give suffixForTwo; 0, 5 to 20,
		// 111 and 112 give suffixForTen. For a negative count the remainders are zero or negative,
		// so only multiples of ten give suffixForTen and every other value gives suffixForTwo.
		var unit = i % 10;
		var decimality = i % 100;
		if(unit == 0 || unit > 4 || (decimality > 10 && decimality < 20))
			return suffixForTen;
		if(unit != 1)
			return suffixForTwo;
		return suffixForOne;
	}

	[Obsolete("jsmith. Use IWordDecliner.GetSuitable")]
	public static string GetSuitableWord(int i, string root)
	{
		return root + GetWordSuffix(i);
	}

	[Obsolete("jsmith. Use IWordDecliner.GetSuitable")]
	public static string GetSuitableWord(int i, string root, string suffixForOne, string suffixForTwo,
		string suffixForTen)
	{
		return root + GetWordSuffix(i, suffixForOne, suffixForTwo, suffixForTen);
	}

	public static string GuidsToSqlString([NotNull] IEnumerable<Guid> dcIds)
	{
		var dcIdsString = string.Empty;

		if(!dcIds.IsEmpty())
		{
			// Each Guid is wrapped in single quotes and the results are joined with commas, so two
			// ids give "'id1','id2'"; an empty sequence gives an empty string.
			var dcIdsList = dcIds.Select(id => string.Format("'{0}'", id)).ToList();
			dcIdsString = Join(",", dcIdsList);
		}

		return dcIdsString;
	}

	/// <summary>
	/// FirstOrDefault yields '\0' when every character is whitespace, and that result is compared
	/// with default(char). A string whose first non-whitespace character is itself '\0' therefore
	/// also reports false.
	/// </summary>
	public static bool ContainNonSpaceSymbols([NotNull] this string str)
	{
		// не проверяется IsNullOrEmpty, т.к. то ошибка в вызывающем, а не в этом коде
		return str.FirstOrDefault(symbol => !char.IsWhiteSpace(symbol)) != default(char);
	}

	private static string[] RemoveNullsOrEmpties(IEnumerable<string> strings)
	{
		return strings.Where(str => !string.IsNullOrEmpty(str)).ToArray();
	}
}
