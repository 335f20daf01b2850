/*
 * Parses a range string such as "5" or "3-7" into inclusive Begin and End bounds. "*" is accepted
 * as a fixed range.
 */
namespace TelnoVik.GARLENOR.DOM
{
	using System;
	using System.Text.RegularExpressions;

	public class Range
	{
		public Range(string strRange)
		{
			if(strRange == null) throw new ArgumentNullException("strRange");

			// "*" stands for 1 to 500, so its Length is 500.
			if(strRange == "*")
			{
				Begin = 1;
				End = 500;
				return;
			}

			var match = Regex.Match(strRange, pattern);
			if(!match.Success)
				throw new ArgumentException("Неверный формат (" + strRange + ")", "strRange");
			Begin = int.Parse(match.Groups["begin"].Value);
			// A lone number gives End equal to Begin and Length 1. "3-7" gives Length 5.
			End = match.Groups["end"].Value == string.Empty ? Begin : int.Parse(match.Groups["end"].Value);
			// Equal bounds pass; only a reversed range is rejected.
			if(Begin > End)
				throw new ArgumentException("Начальный индекс диапазона должен быть меньше конечного (" + strRange + ")", "strRange");
		}

		public int Begin { get; private set; }

		public int End { get; private set; }

		public int Length { get { return End - Begin + 1; } }

		/// <summary>
		/// Only plain digits are accepted, with no sign or spaces.
		/// </summary>
		private const string pattern = @"^(?<begin>[0-9]\d*)(-(?<end>[0-9]\d*))?$";
	}
}
