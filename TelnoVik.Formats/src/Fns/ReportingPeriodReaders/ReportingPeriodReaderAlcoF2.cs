/*
 * Derives the period from the fixed-width ИдДок requisite, whose last twelve digits carry the
 * year, a period type digit and a two-digit period number. Read and GetYear both go through
 * GetIdDoc, which reads and checks ИдДок once per instance and caches the result, null included.
 */
using System.Text.RegularExpressions;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReaderAlcoF2 : AbstractReportingPeriodReader
    {
        public override DatePeriod Read(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var idDoc = GetIdDoc(reader);
            if(idDoc == null)
                return null;

            var year = GetYear(reader, classificationSnapshot, gfv);
            if(!year.HasValue)
                return null;

            // Position 25 is the type digit (1 monthly, 2 quarterly) and positions 26–27 are the
            // number. So type 2 with number 03 gives code 20 + 3 = 23 and the third quarter, while
            // any other type digit gives code 99 and a null period.
            var periodType = ReportingPeriodFromInt(int.Parse(idDoc.Substring(25, 1)));
            var periodNumber = int.Parse(idDoc.Substring(26, 2));
            reportingPeriodCode = ConvertToReportingPeriodCode(periodType, periodNumber);

            return CreateDatePeriodFrom(year.Value, periodType, periodNumber);
        }

        private string GetIdDoc(IRequisitesReader reader)
        {
            // Once cached, later calls ignore the reader argument, so an instance serves one
            // document only.
            if(!isIdDocParsed)
            {
                string idDoc = reader.Read("ИдДок");
                // The pattern demands exactly 21 characters of any kind followed by 12 digits, 33
                // in all, which keeps every Substring call in this class within range.
                parsedIdDoc = !string.IsNullOrEmpty(idDoc) && Regex.IsMatch(idDoc,
                                                                            "^.{21}\\d{12}$")
                                  ? idDoc
                                  : null;
                isIdDocParsed = true;
            }
            return parsedIdDoc;
        }

        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var idDoc = GetIdDoc(reader);
            return idDoc != null ? (int?)int.Parse(idDoc.Substring(21, 4)) : null;
        }

        private static int ConvertToReportingPeriodCode(ReportingPeriodType periodType, int periodNumber)
        {
            switch(periodType)
            {
            case ReportingPeriodType.Monthly:
                return periodNumber;
            case ReportingPeriodType.Quarterly:
                return 20 + periodNumber;
            }
            return 99;
        }

        private static ReportingPeriodType ReportingPeriodFromInt(int value)
        {
            switch(value)
            {
            case 1:
                return ReportingPeriodType.Monthly;
            case 2:
                return ReportingPeriodType.Quarterly;
            }
            return ReportingPeriodType.Undefined;
        }

        private bool isIdDocParsed;
        private string parsedIdDoc;
    }
}
