/*
 * Does all its work in the constructor. The stream is rewound when it can seek, each requisite is
 * read once through an FnsRequisiteReader, and the properties only expose the results. Kpp has to
 * be read before INN and OGRN, because GetRealNumber depends on it. The year feeds the file name
 * and, when it is a usable year, the period lookups in the classification snapshot.
 */
using System.Collections.Generic;
using System.IO;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;

using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fns.RequisiteReaders;

namespace TelnoVik.Formats.Fss
{
    /// <summary>
    /// Reads the title of a social insurance fund report (4-ФСС): the insurer's requisites,
    /// the year and quarter, and the correction number.
    /// </summary>
    public class FssPropertiesGetter
    {
        private readonly IRequisitesReader reader;
        private readonly string year;

        public FssPropertiesGetter(IClassificationProvider classificationProvider, Form form, Stream content)
        {
            // Rewinding makes reading start at the first byte even if the caller has already read
            // from the stream. A stream that cannot seek is read from its current position.
            if (content.CanSeek)
                content.Seek(0, SeekOrigin.Begin);
            reader = new FnsRequisiteReader(content);

            // A missing correction number becomes "0". The year and quarter are kept as raw
            // strings.
            NumCorr = reader.Read("NumCorr") ?? "0";
            year = reader.Read("YEAR_NUM");
            var quart = reader.Read("QUART_NUM");
            int periodCode, intYear;
            // A missing or non-numeric quarter gives PeriodCode 0, which later skips building
            // Period.
            int.TryParse(quart, out periodCode);
            PeriodCode = periodCode;
            Kpp = reader.Read("KPP");
            // Kpp must already be set at this point, because GetRealNumber checks it.
            Inn = GetRealNumber(reader.Read("INN"), 12);
            Ogrn = GetRealNumber(reader.Read("OGRN"), 15);
            Name = reader.Read("NAME");
            RegNum = reader.Read("REG_NUM");
            DopNum = reader.Read("DOP_NUM");
            KpsNum = reader.Read("KPS_NUM");
            Upoln = reader.Read("Upoln");
            // Example: RegNum "123", year "2020" and quarter "3" give "123_2020_03.xml". An empty
            // or null quarter is not padded, giving "123_2020_.xml".
            FileName = RegNum + "_" + year + "_" + (string.IsNullOrEmpty(quart) ? quart : quart.PadLeft(2, '0')) + ".xml";
            // Only years from 1 to 9999 are passed on, the range DateTime accepts. Otherwise
            // Period and PeriodDescription stay null.
            if (int.TryParse(year, out intYear) && intYear > 0 && intYear <= 9999)
            {
                var snapshot = classificationProvider.Snapshot;
                PeriodDescription = snapshot.DescriptionPeriodHelper.GetPeriodDescription(form.Id, intYear, quart);
                // Period needs a positive quarter code, while the description is requested even
                // when the quarter is empty.
                if (periodCode > 0)
                    Period = snapshot.PeriodCodesHelper.BuildDatePeriod(form.Id, intYear, periodCode);
            }
            // ReportingYear is added even when the year is null, whereas FlashFssPropertiesGetter
            // leaves it out in that case.
            AdditionalProperties = new List<PropEntry>
                {
                    new PropEntry("Gfv", form.Id.ToString()),
                    new PropEntry("ReportingYear", year),
                    new PropEntry("CorrectionNumber", NumCorr),
                };
        }

        public int PeriodCode { get; private set; }
        public DatePeriod Period { get; private set; }
        public string PeriodDescription { get; private set; }
        public string NumCorr { get; private set; }
        public string Name { get; private set; }
        public string Inn { get; private set; }
        public string Kpp { get; private set; }
        public string Ogrn { get; private set; }
        public string RegNum { get; private set; }
        public string DopNum { get; private set; }
        public string KpsNum { get; private set; }
        public string Upoln { get; private set; }
        public string FileName { get; private set; }
        public IEnumerable<PropEntry> AdditionalProperties { get; private set; }

        /// <summary>
        /// An organisation's INN or OGRN is written padded with "00" to the length of an
        /// individual's; the padding is dropped when the insurer has a KPP.
        /// </summary>
        private string GetRealNumber(string number, int paddedLength)
        {
            // Example: INN "001234567890" (12 characters) with a KPP becomes "1234567890". Without
            // a KPP, at any other length, or when it is null, the number is returned unchanged.
            if (number != null && number.Length == paddedLength && number.StartsWith("00") && !string.IsNullOrEmpty(Kpp))
                return number.Substring(2);
            return number;
        }
    }
}
