/*
 * Builds report properties for the 2-NDFL format on top of the F4 getter. It needs a seekable
 * stream, because besides the requisites reader it re-parses the raw XML to count Документ
 * elements. The reader-only constructor always throws. It overrides the document kind, the
 * taxpayer lookup and the representative handling, and adds DocId, RecordCount, the year, the
 * formatted creation date and the signer's name to the base property set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetter2Ndfl : PropertiesGetterF4
    {
        public PropertiesGetter2Ndfl(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, content, gfv, pr)
        {
            // GetDocCount seeks to the start and then restores Position, so a forward-only stream
            // is rejected here.
            if(!content.CanSeek)
                throw new ArgumentException("Для подсчёта справок необходима возможность произвольного чтения потока.", "content");
            reportContent = content;
        }

        public PropertiesGetter2Ndfl(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, reader, gfv, pr)
        {
            // The base constructor runs first and then this one always throws, so the getter can
            // only be built from a stream.
            throw new NotSupportedException("Для подсчёта справок нужен непосредственный доступ к содержимому отчёта.");
        }

        public override string PrizVidDoc
        {
            get
            {
                // PrizVidDocName is null for variants below 6, giving an empty string.
                if(PrizVidDocName == null)
                    return "";
                // Maps the correction number: null or "00" means primary, "99" means annulling,
                // and any other value, such as "01" or even "0", means corrective.
                switch(reader.Read(PrizVidDocName))
                {
                case null:
                case "00":
                    return "первичный";
                case "99":
                    return "аннулирующий";
                default:
                    return "корректирующий";
                }
            }
        }

        public override TaxPayer TaxPayer
        {
            get
            {
                // Format 105708 keeps the taxpayer under СвНАЮЛ/СвНАФЛ, and others keep the INN
                // under СвЮЛ/СвФЛ. Unlike the base property, finding no INN yields an all-null
                // TaxPayer instead of an exception.
                if(gfv == 105708)
                {
                    string inn;
                    if((inn = reader.Read("СвНАЮЛ@ИННЮЛ")) != null)
                        return new TaxPayer(reader.Read("СвНАЮЛ@НаимОрг"), inn, reader.Read("СвНАЮЛ@КПП"), null);
                    if((inn = reader.Read("СвНАФЛ@ИННФЛ")) != null)
                        return new TaxPayer(GetFio("СвНАФЛ/ФИО"), inn, null, GetFio("СвНАФЛ/ФИО"));
                    return new TaxPayer(null, null, null, null);
                }
                else
                {
                    string inn;
                    if((inn = reader.Read("СвЮЛ@ИННЮЛ")) != null)
                        return new TaxPayer(reader.Read("СвНАЮЛ@НаимОрг"), inn, reader.Read("СвЮЛ@КПП"), null);
                    if((inn = reader.Read("СвФЛ@ИННФЛ")) != null)
                        return new TaxPayer(GetFio("СвНАФЛ/ФИО"), inn, null, GetFio("СвНАФЛ/ФИО"));
                    return new TaxPayer(null, null, null, null);
                }
            }
        }

        protected override string PrizVidDocName
        {
            // From variant 6 on, the correction number is read from НомКорр. Earlier variants
            // return null, which makes PrizVidDoc empty and leaves CorrectionNumber out of the
            // base properties.
            get { return IdHelperCore.GetVariantId(gfv) >= 6 ? "НомКорр" : null; }
        }

        protected override HashSet<PropEntry> GetAdditionalProperties()
        {
            var entries = base.GetAdditionalProperties();
            if(ParsedIdFile != null)
                entries.Add(new PropEntry("DocId", ParsedIdFile.Guid));
            // Re-reads the whole stream; the value is "0" when no Документ is found or the XML is
            // malformed.
            entries.Add(new PropEntry("RecordCount", GetDocCount().ToString()));
            // Read directly from СвРекв@ОтчетГод, while the base entry is computed by the
            // reporting-period reader.
            entries.Add(new PropEntry("ReportingYear", reader.Read("СвРекв@ОтчетГод")));
            // A date in day.month.year form parsed under ru-RU becomes yyyy-MM-dd; text that does
            // not parse is kept as it is.
            entries.Add(new PropEntry("FileCreationDate", FormatDate(reader.Read("Документ@ДатаДок"))));
            entries.Add(new PropEntry("Is2ndfl", "true"));
            string fioPodp = GetFio("Подписант/ФИО");
            if(fioPodp != null)
                entries.Add(new PropEntry("FioPodp", fioPodp));
            string naimOrgUpPred = reader.Read("СвПред@НаимОрг");
            if(!String.IsNullOrEmpty(naimOrgUpPred))
                entries.Add(new PropEntry("NaimOrgUpPred", naimOrgUpPred));
            return entries;
        }

        protected override void GetPropertiesForWarrant(HashSet<PropEntry> entries)
        {
            // Replaces the base representative logic with no call to it. "2" marks a
            // representative, "1" takes BossName from the signer and falls back to the taxpayer's
            // name, and any non-empty code is also stored raw under ПрПодп.
            var prPodp = reader.Read("ПрПодп");
            if(prPodp == "2")
                entries.Add(new PropEntry("FormWithRepresentative", "true"));
            if(prPodp == "1")
                entries.Add(new PropEntry("BossName", GetFio("Подписант/ФИО") ?? GetFio("СвНАФЛ/ФИО")));
            if(!string.IsNullOrEmpty(prPodp))
                entries.Add(new PropEntry("ПрПодп", prPodp));
        }

        private static readonly CultureInfo russianCulture = new CultureInfo("ru-RU");

        /// <summary>
        /// Empty or unparseable input is returned unchanged, so the property never fails because of
        /// a bad date.
        /// </summary>
        private static string FormatDate(string date)
        {
            if(string.IsNullOrEmpty(date))
                return date;
            DateTime result;
            if(!DateTime.TryParse(date, russianCulture, DateTimeStyles.None, out result))
                return date;
            return result.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Counts the first Документ element and the siblings that follow it; Документ elements
        /// nested deeper are not counted. Three sibling Документ elements give 3, and none gives 0.
        /// </summary>
        private int GetDocCount()
        {
            try
            {
                var position = reportContent.Position;
                try
                {
                    reportContent.Seek(0, SeekOrigin.Begin);
                    var count = 1;
                    // XmlReader.Create over a Stream leaves CloseInput false by default, so
                    // disposing the reader does not close reportContent.
                    using(var xmlReader = XmlReader.Create(reportContent))
                    {
                        if(!xmlReader.ReadToFollowing("Документ"))
                            return 0;
                        while(xmlReader.ReadToNextSibling("Документ"))
                            ++count;
                        return count;
                    }
                }
                finally
                {
                    // Puts the stream back where the caller left it, even when parsing throws.
                    reportContent.Position = position;
                }
            }
            catch(XmlException)
            {
                // Malformed XML counts as zero records instead of failing the whole property set.
                return 0;
            }
        }

        private readonly Stream reportContent;
    }
}
