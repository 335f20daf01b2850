/*
 * Base collector that turns a report's requisites into named string properties through
 * AddProperty: payer identifiers, correction flags, period bounds and codes, and a readable report
 * description. AddReportProperties forwards to AddReportProperties2, which first records
 * correction data and then resolves the period dates and code. When the classification marks gfv
 * as an FST form, that work goes through the helper; otherwise it goes through the snapshot's
 * period codes and description helpers. It then adds the period and report descriptions built from
 * that result. The Get*Path methods reduce property paths from the format properties to short
 * attribute or node names. The helper field must be non-null before any method that uses it runs.
 */
using System;
using System.Linq;
using System.Text;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public abstract class XmlPropertiesCollector : BasePropertiesCollector
    {
        /// <summary>
        /// Supplies the format code for GetReportDescription, and for FST forms also the period
        /// bounds, code and description.
        /// </summary>
        protected Helper helper;

        protected XmlPropertiesCollector(int gfv, IClassificationSnapshot clsClassificationSnapshot)
            : base(gfv, clsClassificationSnapshot)
        {
        }


        /// <summary>
        /// The two INN sources are checked independently, so when both are non-null two INN
        /// properties are added, innul first. KPP is added only together with innul, even when kpp
        /// is null. The payer name is added only when it is non-empty.
        /// </summary>
        protected void AddPayerProperties(string innul, string innfl, string kpp, string naimOrg = null)
        {
            if (innul != null)
            {
                AddProperty("INN", innul);
                AddProperty("KPP", kpp);
            }

            if (innfl != null)
                AddProperty("INN", innfl);

            if (!String.IsNullOrEmpty(naimOrg))
                AddProperty("PayerName", naimOrg);
        }

        /// <summary>
        /// Passes null for isCorrectiveWithoutNumber, so the correction status and correction
        /// number are both derived from vidDoc.
        /// </summary>
        protected void AddReportProperties(string vidDoc, string year, string period, string date = null, string customPeriodBegin = null, string customPeriodEnd = null)
        {
            AddReportProperties2(vidDoc, year, period, date, null, customPeriodBegin, customPeriodEnd);
        }

        protected void AddReportProperties2(string vidDoc, string year, string period, string date, bool? isCorrectiveWithoutNumber, string customPeriodBegin, string customPeriodEnd)
        {
            // Correction properties are written before, and independently of, period resolution.
            AddCorrProperties(vidDoc, isCorrectiveWithoutNumber);

            DateTime periodBegin;
            DateTime periodEnd;
            int periodCodeInt;
            string periodCodeString;

            string dateYear = null;

            string periodDescription;
            if (classificationSnapshot.ClassificationTrash.IsFstForm(gfv))
            {
                // In the FST branch the string code is the integer code as text, or empty when the
                // integer is negative.
                helper.InitPeriods(year, period, out periodBegin, out periodEnd, out periodCodeInt);
                periodCodeString = periodCodeInt < 0 ? "" : periodCodeInt.ToString();
            }
            else
            {
                // This path also yields a string code and a year taken from date; a negative
                // integer code still blanks the string code.
                InitPeriods(year, period, out periodBegin, out periodEnd, out periodCodeInt, out periodCodeString, date, out dateYear, customPeriodBegin, customPeriodEnd);
                periodCodeString = periodCodeInt < 0 ? "" : periodCodeString;
            }
            // dateYear is assigned only in the non-FST branch, so for FST forms a null year stays
            // null.
            if (year == null)
                year = dateYear;
            periodDescription = classificationSnapshot.ClassificationTrash.IsFstForm(gfv) ? helper.BuildPeriodDescription(year, period) : BuildPeriodDescription(year, period, date, customPeriodBegin, customPeriodEnd);

            // PeriodCode keeps the raw period input, while AccountingPeriodCode below holds the
            // resolved code.
            AddProperty("PeriodCode", period);
            AddProperty("AccountingYear", year);
            AddProperty("AccountingPeriod", periodDescription);
            // добавление в АС текстового описания для формы (КНД, Признак типа документа и НомерКорр (с типизацией в (0))
            AddProperty("AccountDescription", isCorrectiveWithoutNumber != null
                ? GetReportDescription((bool)isCorrectiveWithoutNumber, periodDescription)
                : GetReportDescription(vidDoc, periodDescription));
            // признак формы является ли ликвидационным
            bool isLiquidation = classificationSnapshot.PeriodCodesHelper.IsLiquidation(gfv, period);
            AddProperty("IsLikvidation", isLiquidation ? "true" : "false");

            // DateTime.MinValue marks an unresolved bound. Both bounds must be resolved for their
            // ticks to be written as decimal text; otherwise both properties are empty strings.
            if (periodBegin != DateTime.MinValue && periodEnd != DateTime.MinValue)
            {
                AddProperty("AccountingPeriodBegin", periodBegin.Ticks.ToString());
                AddProperty("AccountingPeriodEnd", periodEnd.Ticks.ToString());
            }
            else
            {
                AddProperty("AccountingPeriodBegin", "");
                AddProperty("AccountingPeriodEnd", "");
            }

            AddProperty("AccountingPeriodCode", periodCodeString);
        }

        protected void AddCorrProperties(string vidDoc, bool? isCorrectiveWithoutNumber = null)
        {
            AddProperty("VidDoc", vidDoc);
            // An explicit flag overrides VidDocHelper.IsCorrective(vidDoc).
            AddProperty("IsCorrective", (isCorrectiveWithoutNumber ?? VidDocHelper.IsCorrective(vidDoc)) ? "true" : "false");

            // CorrectionNumber is written only when no explicit flag is given. TryParse yields 0
            // on failure, so a null or non-numeric vidDoc gives "0", while "3" gives "3".
            if (isCorrectiveWithoutNumber == null)
            {
                int corrNumber;
                Int32.TryParse(vidDoc, out corrNumber);
                AddProperty("CorrectionNumber", corrNumber.ToString());
            }
        }

        /// <summary>
        /// Copies the fields of the PeriodsInstance returned by InitPeriodsDate into the out
        /// parameters.
        /// </summary>
        private void InitPeriods(
            string year, string period,
            out DateTime periodBegin,
            out DateTime periodEnd,
            out int periodCodeInt,
            out string periodCodeString,
            String date, out String dateYear, String customPeriodBegin, String customPeriodEnd)
        {
            Kontur.FormsClassification.Core.FormatsProperties.PeriodsInstance periodsInstance = classificationSnapshot.PeriodCodesHelper.InitPeriodsDate(gfv, year, period, date, customPeriodBegin, customPeriodEnd);
            dateYear = periodsInstance.DateYear;
            periodBegin = periodsInstance.PeriodBegin;
            periodEnd = periodsInstance.PeriodEnd;
            periodCodeString = periodsInstance.PeriodCodeString;
            periodCodeInt = periodsInstance.PeriodCode;
        }

        private String BuildPeriodDescription(string year, string period, string date, string customPeriodBegin, string customPeriodEnd)
        {
            var descriptionPeriodHelper = classificationSnapshot.DescriptionPeriodHelper;

            string periodDescription;

            var titleDescription = classificationSnapshot.FormatProperties.GetTitleDescription(gfv);

            DateTime periodBeginDate;
            // A dd.MM.yyyy date wins only when the title description is on-date; a null or
            // malformed date falls through to the period-based descriptions.
            if (DateTime.TryParseExact(date, "dd.MM.yyyy", System.Globalization.DateTimeFormatInfo.CurrentInfo, System.Globalization.DateTimeStyles.None, out periodBeginDate)
                && titleDescription.IsOnDate)
            {
                periodDescription = descriptionPeriodHelper.GetPeriodDescription(gfv, periodBeginDate);
            }
            else
            {
                // Period is a flag set, so OtherPeriods is tested by mask and may be combined with
                // other flags.
                if ((titleDescription.Period & Kontur.FormsClassification.FormatsProperties.PeriodsEnum.OtherPeriods) == Kontur.FormsClassification.FormatsProperties.PeriodsEnum.OtherPeriods)
                {
                    periodDescription = descriptionPeriodHelper.GetPeriodDescription(gfv, customPeriodBegin, customPeriodEnd);
                }
                else
                {
                    // A null or non-numeric year parses to 0 and is still passed on.
                    int year4;
                    Int32.TryParse(year, out year4);
                    periodDescription = descriptionPeriodHelper.GetPeriodDescription(gfv, year4, period);
                }
            }

            return periodDescription;
        }

        /// <summary>
        /// Returns only the attribute name of the date property path; the begin and end period
        /// variants below work the same way.
        /// </summary>
        protected String GetDatePath()
        {
            return GetAttributePropertyPath(classificationSnapshot.FormatProperties.GetPropertyPath(gfv, Kontur.FormsClassification.FormatsProperties.PropertyEnum.Date));
        }

        protected String GetBeginPeriodPath()
        {
            return GetAttributePropertyPath(classificationSnapshot.FormatProperties.GetPropertyPath(gfv, "beginDate"));
        }

        protected String GetEndPeriodPath()
        {
            return GetAttributePropertyPath(classificationSnapshot.FormatProperties.GetPropertyPath(gfv, "endDate"));
        }

        private string GetAttributePropertyPath(string fullAttributePath)
        {
            return ((fullAttributePath ?? String.Empty).Split('/').LastOrDefault() ?? String.Empty).TrimStart('@');
        }

        protected String GetPeriodCodePath()
        {
            var nodes = (classificationSnapshot.FormatProperties.GetPropertyPath(gfv, Kontur.FormsClassification.FormatsProperties.PropertyEnum.Period) ?? String.Empty).Split('/');
            if (nodes.IsEmpty())
                return null;
            var lastNode = nodes.LastOrDefault() ?? String.Empty;
            if (nodes.Length == 1)
                return lastNode;
            var preLastNodes = nodes.ElementAtOrDefault(nodes.Length - 2) ?? String.Empty;
            return lastNode.StartsWith("@") ? preLastNodes + lastNode : lastNode;
        }

        /// <summary>
        /// Applies the same reduction as GetPeriodCodePath to the Year property path.
        /// </summary>
        protected String GetYearPath()
        {
            var nodes = (classificationSnapshot.FormatProperties.GetPropertyPath(gfv, Kontur.FormsClassification.FormatsProperties.PropertyEnum.Year) ?? String.Empty).Split('/');
            if (nodes.IsEmpty())
                return null;
            var lastNode = nodes.LastOrDefault() ?? String.Empty;
            if (nodes.Length == 1)
                return lastNode;
            var preLastNodes = nodes.ElementAtOrDefault(nodes.Length - 2) ?? String.Empty;
            return lastNode.StartsWith("@") ? preLastNodes + lastNode : lastNode;
        }

        // Формирование правильного описания для страницы и архива форм
        protected String GetReportDescription(string видДок, string periodDescription)
        {
            // The result is "код: " plus the format code and "; ", then the VidDocHelper.Build
            // output, then the period description. No separator is added between the last two
            // parts.
            var builder = new StringBuilder();
            builder.AppendFormat("код: {0}; ", helper.GetFormatCode(gfv));
            builder.Append(VidDocHelper.Build(видДок));
            builder.Append(periodDescription);
            return builder.ToString();
        }

        // Формирование правильного описания для страницы и архива форм
        protected String GetReportDescription(bool isCorrective, string periodDescription)
        {
            // Same layout, except the document-kind part is built from the boolean correction
            // flag.
            var builder = new StringBuilder();
            builder.AppendFormat("код: {0}; ", helper.GetFormatCode(gfv));
            builder.Append(VidDocHelper.Build(isCorrective));
            builder.Append(periodDescription);
            return builder.ToString();
        }
    }
}
