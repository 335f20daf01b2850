/*
 * Collector base that reads requisites by name through XmlRequisiteReaderLegacy and records the
 * recipient, sender and payer identifiers plus a corrected file name. The helper parses the file
 * and document identifiers and builds the file name. AddReportDescription adds the period and
 * description properties, taking the form code from the classification's КНД property.
 */
using System.Text;
using Kontur.FormsClassification;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public abstract class XmlPropertiesCollectorFormat3 : BasePropertiesCollector
    {
        /// <summary>
        /// Must be assigned before Collect runs.
        /// </summary>
        protected FnsHelperFormat3 helper;

        protected XmlPropertiesCollectorFormat3(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
        }

        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddProperty("IDPol", reader.Read("ИдПол"));

            string senderInn;
            string senderKpp;
            // The sender INN and KPP parsed from ИдФайл feed both the properties below and the
            // file name.
            helper.ParseIdFile(reader.Read("ИдФайл"), out senderInn, out senderKpp);

            AddProperty("senderInn", senderInn);
            AddProperty("senderKpp", senderKpp);

            string yearDate;
            string periodCode;
            string корректировка;
            helper.ParseIdDoc(reader.Read("ИдДок"), out yearDate, out periodCode, out корректировка);
            // ИННФЛ is used only when ИННЮЛ reads as null.
            AddProperty("INN", reader.Read("ИННЮЛ") ?? reader.Read("ИННФЛ"));
            AddProperty("KPP", reader.Read("КППЮЛ"));

            // yearDate parsed from ИдДок is combined here with the reporting year-period and
            // recipient ID.
            var fileName = helper.CreateCorrectFileName(senderInn, senderKpp, yearDate, reader.Read("ГодПериодОтч"), reader.Read("ИдПол"));
            AddProperty("CorrectFileName", fileName);
        }

        protected void AddReportDescription(string year, string periodDescription, string призВидДок, string номерКорр)
        {
            AddProperty("AccountingPeriod", periodDescription);
            AddProperty("AccountingYear", year);

            var builder = new StringBuilder();
            var form = classificationSnapshot.Classification.GetForm(gfv);
            // Follows the same "код: X; " layout as XmlPropertiesCollector.GetReportDescription,
            // but the code is read from the form's properties rather than a helper.
            builder.AppendFormat("код: {0}; ", form.Properties["КНД"]);
            builder.Append(VidDocHelper.Build(призВидДок, номерКорр));
            builder.Append(periodDescription);
            AddProperty("AccountDescription", builder.ToString());
        }
    }
}
