using System.Globalization;

namespace TelnoVik.GARLENOR.DOM
{
	/// <summary>
	/// Indicator of a statistics file, e.g. code "П0000100020003/1/2": the values of one row
	/// (same section, row, page and table row) are read one after another by column.
	/// </summary>
	public class ActivityStatistics : Activity
	{
		public ActivityStatistics(string code, string value) : base(code, value)
		{
		}

		/// <summary>
		/// Row number as used by the schema lexemes, e.g. "00020" gives 20.
		/// </summary>
		public new int RowName
		{
			get { return int.Parse(base.RowName, CultureInfo.InvariantCulture); }
		}

		public bool IsSameRow(ActivityStatistics other)
		{
			return SectionName == other.SectionName && RowName == other.RowName && PageNumber == other.PageNumber && RowNumber == other.RowNumber;
		}

		/// <summary>
		/// The value framed by the column type's quote, e.g. quote "\"" gives "\"text\"".
		/// </summary>
		public string GetValue(string quote)
		{
			return quote + Value + quote;
		}

		public override int CompareTo(object obj)
		{
			var other = (ActivityStatistics) obj;
			var result = string.CompareOrdinal(SectionName, other.SectionName);
			if (result == 0) result = RowName.CompareTo(other.RowName);
			if (result == 0) result = PageNumber.CompareTo(other.PageNumber);
			if (result == 0) result = RowNumber.CompareTo(other.RowNumber);
			if (result == 0) result = ColumnNumber.CompareTo(other.ColumnNumber);
			return result;
		}
	}
}
