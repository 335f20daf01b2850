/*
 * Variant of the F4 reader that takes its period code from Документ@Период and looks for the year
 * in several requisites in turn. It tries Документ@ОтчетГод first, then Документ@ДатаРасч for
 * forms whose GF is 109300 or 116000, then two dates parsed with ru-RU. The GF is computed once in
 * the constructor from the gfv given there.
 */
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;

namespace TelnoVik.Formats.Fns.ReportingPeriodReaders
{
    public class ReportingPeriodReaderF5 : ReportingPeriodReaderF4
    {
        private readonly int gf;

        public ReportingPeriodReaderF5(int gfv)
        {
            gf = IdHelperCore.GetGF(gfv);
        }

        protected override string PeriodCodeAttributeName { get { return "Документ@Период"; } }

        public override int? GetYear(IRequisitesReader reader, IClassificationSnapshot classificationSnapshot, int gfv)
        {
            var yearString = reader.Read("Документ@ОтчетГод");
            if(!string.IsNullOrEmpty(yearString))
            {
                int year;
                // A present but non-numeric year gives null and skips the remaining sources.
                return !int.TryParse(yearString, out year) ? (int?)null : year;
            }

            var dateCalculation = reader.Read("Документ@ДатаРасч");
            if(!string.IsNullOrEmpty(dateCalculation) && (gf == 109300 || gf == 116000))
            {
                // Takes everything after the first six characters, so a dd.MM.yyyy value yields
                // its four-digit year; shorter values give null.
                string year = dateCalculation.Length > 6 ?  dateCalculation.Substring(6) : null;
                int iYear;
                return int.TryParse(year, out iYear) ? iYear : (int?)null;
            }

            var dateString = reader.Read("СодПерСвед@ДатаСредСпЧисл");
            if(!string.IsNullOrEmpty(dateString))
            {
                System.DateTime date;
                return !System.DateTime.TryParse(dateString, CultureRu, System.Globalization.DateTimeStyles.None, out date) ? (int?)null : date.Year;
            }

            var dateString2 = reader.Read("УведПравОсв@ДатаНачОсв");
            if(!string.IsNullOrEmpty(dateString2))
            {
                System.DateTime date;
                return !System.DateTime.TryParse(dateString2, CultureRu, System.Globalization.DateTimeStyles.None, out date) ? (int?)null : date.Year;
            }
            return null;
        }
    }
}
