namespace TelnoVik.GARLENOR.DOM
{
	/// <summary>
	/// Indicator of an all-forms file; indicators are ordered by section, row, page, table row and
	/// column.
	/// </summary>
	public class ActivityAllForms : Activity
	{
		public ActivityAllForms(string code, string value) : base(code, value)
		{
		}

		public override int CompareTo(object obj)
		{
			var other = (Activity) obj;
			var result = string.CompareOrdinal(SectionName, other.SectionName);
			if (result == 0) result = string.CompareOrdinal(RowName, other.RowName);
			if (result == 0) result = PageNumber.CompareTo(other.PageNumber);
			if (result == 0) result = RowNumber.CompareTo(other.RowNumber);
			if (result == 0) result = ColumnNumber.CompareTo(other.ColumnNumber);
			return result;
		}
	}
}
