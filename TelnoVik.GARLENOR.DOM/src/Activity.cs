/*
 * Parses an activity code into a 13-character name and optional "/page/row" suffix. The
 * constructor checks the format and throws on anything else. Section, row name and column are cut
 * from fixed offsets of the full code. Equality and hashing use only Code, and ordering is left to
 * subclasses.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
	public abstract class Activity : System.IComparable
	{
		public Activity(string code, string value)
		{
			Code = code;
			Value = value;
			PageNumber = 0;
			RowNumber = 0;

			var codeParts = code.Split('/');
			// Only one or three slash-separated parts are accepted, and the first part must be
			// exactly 13 characters; a code such as "X1/2" throws.
			if (!(3 == codeParts.Length || 1 == codeParts.Length) || !(13 == codeParts[0].Length)) throw new Exception("Показатель имеет неверный формат: " + code);
			Name = codeParts[0];
			// Offsets count from the start of the whole code and skip its first character, so
			// "X000010000203/2/7" gives section "00001", row name "00002", column 3, page 2 and
			// row 7.
			SectionName = code.Substring(1, 5);
			RowName = code.Substring(6, 5);
			ColumnNumber = int.Parse(code.Substring(11, 2));

			if (3 == codeParts.Length)
			{
				PageNumber = int.Parse(codeParts[1]);
				RowNumber = int.Parse(codeParts[2]);
			}
		}

		public string Code { get; private set; }
		public string Value { get; private set; }
		public string Name { get; private set; }
		public string SectionName { get; private set; }
		public string RowName { get; private set; }
		public int ColumnNumber { get; private set; }
		public int PageNumber { get; private set; }
		public int RowNumber { get; private set; }

		public override string ToString()
		{
			return "Показатель: " + Code + "; Значение: " + Value;
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			// Objects of different runtime subclasses are never equal, even when their codes
			// match.
			if (GetType() != obj.GetType()) return false;
			var otherActivity = (Activity)obj;
			return Code == otherActivity.Code;
		}

		public override int GetHashCode()
		{
			return Code.GetHashCode();
		}

		#region IComparable Members

		public abstract int CompareTo(object obj);
		#endregion
	}
}
