/*
 * Gathers report properties for a bank notification form, drawing on both a requisite reader and
 * the raw XML file. Collect reads the bank's identifiers, tax authority code and report date
 * through the reader and fixes the correction number at zero. ReadComplexProperties reparses the
 * stream to derive the signer kind and signer name.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class NotificationBankPropertiesCollector : F5SmallComplexPropertiesCollector
    {
        public NotificationBankPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddPropertiesFromIdFile(reader);
            AddPayerProperties(reader.Read(@"ИННБанк"), null, reader.Read(@"КППБанк"), reader.Read(@"СвБанк@НаимБанк"));
            AddProperty("КодНО", reader.Read("КодНО"));
            AddProperty("CorrectionNumber", "0");
            // IsCorrective is computed from the same fixed "0" as CorrectionNumber, so the two
            // properties cannot disagree.
            AddProperty("IsCorrective", VidDocHelper.IsCorrective("0") ? "true" : "false");
            AddReportProperties("0", null, null, reader.Read(GetDatePath()), null, null);
        }

        protected override void ReadComplexProperties(Stream file)
        {
            // XDocument.Load starts at the current stream position, so the stream is rewound in
            // case it was already read.
            file.Seek(0, SeekOrigin.Begin);
            var xDocument = XDocument.Load(XmlReader.Create(file));
            // "//Подписант" matches signers at any depth, whereas the name lookup below uses a
            // fixed path.
            var podpisanteAttributes = xDocument.XPathSelectElements(@"//Подписант")
                                               .Where(podpisant => podpisant != null)
                                               .Select(podpisant => podpisant.Attribute("ПрПодп"))
                                               .Where(prpodp => prpodp != null)
                                               .Select(prpodp => prpodp.Value);
            // Yields "2" if any signer has ПрПодп="2", otherwise "1", including when no attribute
            // exists; for example, values "1","2" give "2".
            var prPodp = podpisanteAttributes.FirstOrDefault(pr => pr == "2") ?? "1";
            AddProperty("prPodp", prPodp);
            // The responsible officer's name wins over the head's when both exist.
            var fioPodpElement = xDocument.XPathSelectElement(@"/Файл/Документ/Подписант/ФИООтвБанк") ??
                                 xDocument.XPathSelectElement(@"/Файл/Документ/Подписант/ФИОРукБанк");
            AddProperty("fioPodp", GetFio(fioPodpElement));
        }
    }
}
