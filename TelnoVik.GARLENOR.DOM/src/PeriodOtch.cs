namespace TelnoVik.GARLENOR.DOM
{
	internal class PeriodOtch
	{
		public PeriodOtch(string prizPeriodOtch, string numPeriodOtch)
		{
			this.prizPeriodOtch = prizPeriodOtch;
			this.numPeriodOtch = numPeriodOtch;
		}

		/// <summary>
		/// Проверка на соответствие цифрового кода периода (ОтчПериод) признаку периода (ОтчНалПериод).
		/// </summary>
		/// <returns>
		/// False, если признак или номер периода не соответствует допустимым значениям.
		/// </returns>
		public bool Check()
		{
			// В отношении ОтчПериод не применяются проверки, если ОтчПериод не задано (пустая строка)
			if(prizPeriodOtch == string.Empty && numPeriodOtch == string.Empty)
				return true;

			// Allowed numbers by sign: 0 needs "04", 1 and 2 need months 01–12, 3 needs quarters
			// 01–04, 6 needs "02", 9 needs "03". An unknown sign fails, and so does only one of
			// the two being empty.
			switch(prizPeriodOtch)
			{
			case "0":
				return IsYearPeriodNumber();

			case "1":
			case "2":
				return IsMonthPeriodNumber();

			case "3":
				return IsQuarterPeriodNumber();

			case "6":
				return IsHalfYearPeriodNumber();

			case "9":
				return Is9MonthPeriodNumber();

			default:
				return false;
			}
		}

		private bool IsYearPeriodNumber()
		{
			return numPeriodOtch == "04";

		}

		private bool IsMonthPeriodNumber()
		{
			switch(numPeriodOtch)
			{
			case "01":
			case "02":
			case "03":
			case "04":
			case "05":
			case "06":
			case "07":
			case "08":
			case "09":
			case "10":
			case "11":
			case "12":
				return true;
			default:
				return false;
			}
		}

		private bool IsQuarterPeriodNumber()
		{
			return numPeriodOtch == "01" || numPeriodOtch == "02" || numPeriodOtch == "03" || numPeriodOtch == "04";
		}

		private bool IsHalfYearPeriodNumber()
		{
			return numPeriodOtch == "02";
		}

		private bool Is9MonthPeriodNumber()
		{
			return numPeriodOtch == "03";
		}

		private readonly string prizPeriodOtch;
		private readonly string numPeriodOtch;
	}
}
