/*
 * Reads a statistics report's XML once in the constructor and exposes the values it finds as
 * read-only properties. The constructor loads the whole document and takes OKUD, period id, form
 * id and OKPO from the report and title elements. It then reads the year and period, and, for a
 * nonzero gfv, asks the classification snapshot for a period description and date range. Finally
 * it composes a file name from these parts. Values are set only during construction;
 * AdditionalProperties builds a new list on each read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Stat
{
    /// <summary>
    /// Reads a statistics report (the report element with its code and form, the requisites with
    /// year and period, and the title items such as okpo). A zero gfv (an unclassified report)
    /// leaves the period and its description empty.
    /// </summary>
    public class StatPropertiesGetter : IStatPropertiesGetter
    {
        private readonly int gfv;
        private readonly XmlDocument document;

        public StatPropertiesGetter(IClassificationProvider classificationProvider, int gfv, Stream content)
        {
            this.gfv = gfv;
            // A stream that cannot seek is read from its current position.
            if (content.CanSeek)
                content.Seek(0, SeekOrigin.Begin);
            document = new XmlDocument {XmlResolver = null};
            document.Load(content);

            var reportCode = ReadAttribute("//report", "code");
            Okud = "0000000";
            Idp = "000";
            // The report code is the OKUD followed by six digits, the last three of them the period id.
            if (reportCode != null && reportCode.Length >= 12)
            {
                // For example, the 13-character code 1234567001002 gives OKUD 1234567 and Idp 002,
                // and the 12-character code 123456001002 gives OKUD 0123456. Shorter codes keep
                // the zero defaults.
                Okud = reportCode.Substring(0, reportCode.Length - 6).PadLeft(7, '0');
                Idp = reportCode.Substring(reportCode.Length - 3, 3);
            }
            var form = ReadAttribute("//report", "form");
            // A form value of 5 becomes 005. A missing form leaves Idf null, and that part of the
            // file name is then empty.
            Idf = form == null ? null : form.PadLeft(3, '0');
            // Okpo stays null when no title item has that name.
            Okpo = ReadItem("okpo");

            year = ReadAttribute("//requisites", "year");
            PeriodCodeString = ReadAttribute("//requisites", "period");
            int periodCode, intYear;
            // periodCode stays 0 when the period is missing or not numeric, which also prevents
            // Period from being built below.
            int.TryParse(PeriodCodeString, out periodCode);
            PeriodCode = periodCode;
            // The description needs a nonzero gfv and a numeric year. The date period also needs a
            // positive code and a year from 1 to 9999, the year range DateTime accepts.
            if (gfv != 0 && int.TryParse(year, out intYear))
            {
                var snapshot = classificationProvider.Snapshot;
                PeriodDescription = snapshot.DescriptionPeriodHelper.GetPeriodDescription(gfv, intYear, PeriodCodeString);
                if (periodCode > 0 && intYear > 0 && intYear <= 9999)
                    Period = snapshot.PeriodCodesHelper.BuildDatePeriod(gfv, intYear, periodCode);
            }
            // The current local time to the minute and a new GUID make each constructed name
            // different; null parts such as a missing year become empty text.
            FileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}__{6:yyyyMMddHHmm}_{7:D}.xml",
                                     Okud, Idf, Idp, Okpo, year, PeriodCodeString, DateTime.Now, Guid.NewGuid());
        }

        public int PeriodCode { get; private set; }
        public string PeriodCodeString { get; private set; }
        public DatePeriod Period { get; private set; }
        public string PeriodDescription { get; private set; }
        public string Okpo { get; private set; }
        public string Okud { get; private set; }
        public string Idf { get; private set; }
        public string Idp { get; private set; }
        public StatDocumentType ReportType { get { return StatDocumentType.Report; } }
        public string FileName { get; private set; }

        public IEnumerable<PropEntry> AdditionalProperties
        {
            get
            {
                var result = new List<PropEntry>();
                // Gfv appears only when positive, and ReportingYear only when the requisites
                // element has a year attribute.
                if (gfv > 0)
                    result.Add(new PropEntry("Gfv", gfv.ToString()));
                if (year != null)
                    result.Add(new PropEntry("ReportingYear", year));
                return result;
            }
        }

        private string ReadAttribute(string xpath, string name)
        {
            // Only the first match in document order is used, and a match that is not an element
            // reads as absent.
            var element = document.SelectSingleNode(xpath) as XmlElement;
            return element == null || !element.HasAttribute(name) ? null : element.GetAttribute(name);
        }

        private string ReadItem(string name)
        {
            // Reads the value attribute of the first title item whose name attribute equals the
            // given name.
            return ReadAttribute("//title/item[@name='" + name + "']", "value");
        }

        private readonly string year;
    }
}
