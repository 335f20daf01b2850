/*
 * Builds properties for statistical reports from the report and requisites attributes of their
 * XML: organization code, form and period identifiers, the accounting period with its begin and
 * end written as tick counts, and a generated file name. Collect parses the year and period code
 * first, then GetPeriodDescription turns them into a description and dates through the
 * classification snapshot.
 */
using System;
using System.Text;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
	public class StatPropertiesCollector : BasePropertiesCollector
	{
		public StatPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot) : base(gfv, classificationSnapshot)
		{
		}

		protected override void Collect(XmlRequisiteReaderLegacy reader)
		{
			var reportcode = reader.Read("report@code");
			var year = reader.Read("requisites@year");
			var period = reader.Read("requisites@period");
			int periodCode;
			// A missing or non-numeric period leaves periodCode at 0, which later keeps both
			// period dates at DateTime.MinValue.
			int.TryParse(period, out periodCode);
			string okpo;
			// These three versions carry ОКАТО in place of ОКПО; for the rest the first non-null
			// of the listed items wins, and the value is null if none is present.
			if (gfv == 410201 || gfv == 410301 || gfv == 410401) //ОКАТО
				okpo = reader.Read("item.okato@value");
			else // ОКПО
				okpo = reader.Read("item.okpo@value") ??
						reader.Read("item.min_okpo1@value") ??
						reader.Read("item.okpo1t@value") ??
						reader.Read("item.mal_vb_j@value") ??
						reader.Read("item.mal_vb_r@value") ??
						reader.Read("item.stroyka@value") ??
						reader.Read("item.ferm_vb_r@value") ??
						reader.Read("item.ferm_vb_j@value");
			AddProperty("OKPO", okpo);
			AddProperty("PayerName", reader.Read("item.name@value"));

			var okud = "0000000";
			var idf = reader.Read("report@form")?.PadLeft(3, '0');
			AddProperty("IDF", idf);
			var idp = "000";

			var accountDescriptionBuilder = new StringBuilder();
			// Codes shorter than 12 characters keep the all-zero defaults. For a 12-character code
			// "123456789012", OKUD is the first six characters padded to "0123456" and IDP is the
			// last three, "012"; the three characters in between are not used.
			if (reportcode != null && reportcode.Length >= 12)
			{
				okud = reportcode.Substring(0, reportcode.Length - 6).PadLeft(7, '0');
				idp = reportcode.Substring(reportcode.Length - 3, 3);
				accountDescriptionBuilder.AppendFormat("код по ОКУД: {0}; ", okud);
				AddProperty("OKUD", okud);
			}

			AddProperty("IDP", idp);

			int yearInt;
			var isParsedYear = int.TryParse(year, out yearInt);

			DateTime periodBegin;
			DateTime periodEnd;
			var accountingPeriod = GetPeriodDescription(periodCode, yearInt, out periodBegin, out periodEnd);

			if (isParsedYear)
				AddProperty("YearDecimal", yearInt.ToString());
			AddProperty("AccountingPeriodBegin", periodBegin.Ticks.ToString());
			AddProperty("AccountingPeriodEnd", periodEnd.Ticks.ToString());

			// The name contains the current time and a new Guid, so it differs on every call.
			AddProperty("CorrectFileName", string.Format("{0}_{1}_{2}_{3}_{4}_{5}__{6:yyyyMMddHHmm}_{7:D}.xml",
				okud, idf, idp, okpo, year, period, DateTime.Now, Guid.NewGuid()));
			AddProperty("AccountDescription", accountDescriptionBuilder.ToString());
			AddProperty("AccountingPeriod", accountingPeriod);
			AddProperty("AccountingPeriodCode", period);
		}

		private string GetPeriodDescription(int periodCode, int year, out DateTime periodBegin, out DateTime periodEnd)
		{
			periodBegin = DateTime.MinValue;
			periodEnd = DateTime.MinValue;
			var helper = classificationSnapshot.DescriptionPeriodHelper;
			var description = helper.GetPeriodDescription(gfv, year, periodCode.ToString());
			// The description is fetched whatever the inputs; dates are built only for a positive
			// code and a year from 1 to 9999, otherwise both stay MinValue and are written as 0
			// ticks.
			if (periodCode > 0 && year > 0 && year <= 9999)
			{
				var periodCodesHelper = classificationSnapshot.PeriodCodesHelper;
				var datePeriod = periodCodesHelper.BuildDatePeriod(gfv, year, periodCode);
				periodBegin = datePeriod.Begin;
				periodEnd = datePeriod.End;
			}
			return description;
		}
	}
}
