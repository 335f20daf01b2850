/*
 * Collects properties from a format-3 XML form by adding the shared requisite set on top of what
 * XmlPropertiesCollectorFormat3 collects. When the payment-order helper asks for it, it adds one
 * extra property built from the whole document. GetProperties first runs the base pipeline, which
 * invokes Collect. It then asks paymentOrderHelper whether the collected properties need a
 * payment-order entry, and if so rewinds the stream and parses it again as an XDocument. That
 * extra entry relies on AccountingPeriodBegin, AccountingPeriodEnd and AccountingYear already
 * being in the collection.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Xml.XPath;
using System;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;
using TelnoVik.GARLENOR.DOM;
using Kontur.FormsClassification;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    internal class F3XmlPropertiesCollector : XmlPropertiesCollectorFormat3
    {
        /// <summary>
        /// Decides from the collected properties whether a payment-order entry is needed, and
        /// supplies its name and value.
        /// </summary>
        protected readonly IPaymentOrderHelper paymentOrderHelper;

        public F3XmlPropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
            helper = new FnsHelperFormat3(gfv, classificationSnapshot);
            paymentOrderHelper = new PaymentOrderHelper(gfv, classificationSnapshot);
        }

        public override NameValueCollection GetProperties(System.IO.Stream file)
        {
            // Fills the shared properties field, which this method returns after the optional
            // payment-order step.
            base.GetProperties(file);
            if(paymentOrderHelper.NeedCollect(properties))
                AddPaymentOrderProperties(file);

            return properties;
        }

        /// <summary>
        /// Rewinds and loads the whole file again, so the stream must still be open and seekable
        /// after base.GetProperties.
        /// </summary>
        protected void AddPaymentOrderProperties(System.IO.Stream stream)
        {
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            var xDoc = System.Xml.Linq.XDocument.Load(System.Xml.XmlReader.Create(stream));
            string accountDescription;
            long begin, end;
            // Both values are DateTime tick counts stored as text by AddReportProperties; if
            // either is missing or not numeric, the period text passed on is null.
            if (long.TryParse(properties["AccountingPeriodBegin"], out begin) &&
                long.TryParse(properties["AccountingPeriodEnd"], out end))
            {
                accountDescription = helper.PreparePeriod(begin, end, true);
            }
            else
                accountDescription = null;
            // The document date is optional: a missing ДатаДок attribute on /Файл/Реквизиты passes
            // null.
            var file = xDoc.XPathSelectElement("/Файл/Реквизиты");
            var attribute = file.Attribute("ДатаДок");
            var AccountDocumentDate = attribute == null ? null : attribute.Value;
            // AccountingYear is read back from the properties collected earlier.
            AddProperty(paymentOrderHelper.PropertyName,
                        paymentOrderHelper.CollectProperty(xDoc, AccountDocumentDate,
                                                           accountDescription,
                                                           properties["AccountingYear"], null));
        }

        /// <summary>
        /// The first group of properties is added before base.Collect runs, so it comes ahead of
        /// anything base.Collect adds. The sender, head, accountant and representative fields
        /// follow, and the period data comes last.
        /// </summary>
        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddProperty("ИдФайл", reader.Read("ИдФайл"));
            // Реквизиты доверенного лица 
            string representativeRequisite = GetReqValue(reader.Read("УпПред")) ?? GetReqValue(reader.Read("ФИОУпПред"));
            AddProperty("RepresentativeName", representativeRequisite);
            if (representativeRequisite != null)
                AddProperty("FormWithRepresentative", "true");

            AddProperty("BossName", GetReqValue(reader.Read("ФИОРук")) ?? GetReqValue(reader.Read("ФИО")));
            string vidDoc = reader.Read("ПризВидДок");
            string nomCorr = reader.Read("НомерКорр");
            // Stored exactly as read, without the "0" default that the plain-text collector
            // applies.
            AddProperty("CorrectionNumber", nomCorr);
            AddProperty("IDDoc", reader.Read("ИдДок"));
            AddProperty("VidDoc", vidDoc);
            // IsCorrective depends on ПризВидДок alone; CorrectionNumber above does not depend on
            // it here.
            AddProperty("IsCorrective", VidDocHelper.IsCorrective3Format(vidDoc) ? "true" : "false");
            base.Collect(reader);
            AddProperty("ContentType", "plain866");
            AddProperty("FilenamePrefix", "O");
            AddProperty("PayerName", reader.Read("НаимЮЛПол") ?? reader.Read("ФИО"));
            AddProperty("phoneOtpr", reader.Read("ТелОтпр"));
            AddProperty("emailOtpr", reader.Read("EmailОтпр"));
            AddProperty("dolzhnOtpr", reader.Read("ДолжнОтпр"));
            AddProperty("fioOtpr", GetReqValue(reader.Read("ФИООтпр")) ?? GetReqValue(reader.Read("ФИООтпрФЛ")));
            AddProperty("naimOtpr", reader.Read("НаимОтпрЮл"));
            AddProperty("ogrn", reader.Read("ОГРН"));
            AddProperty("innRuk", reader.Read("ИННРук"));
            AddProperty("phoneRuk", reader.Read("ТелСлужРук"));
            AddProperty("udLichnRuk", reader.Read("УдЛичнРук"));
            AddProperty("vidUdLichnRuk", reader.Read("ВыдУдЛичнРук"));
            AddProperty("dataUdLichnRuk", reader.Read("ДатаУдЛичнРук"));
            AddProperty("adrRukRf", reader.Read("АдрМЖРукРФ"));
            AddProperty("adrRukRez", reader.Read("АдрМЖРукРез"));
            AddProperty("fioBuh", GetReqValue(reader.Read("ФИОБух")));
            AddProperty("innBuh", reader.Read("ИННБух"));
            AddProperty("phoneBuh", reader.Read("ТелСлужБух"));
            AddProperty("udLichnBuh", reader.Read("УдЛичнБух"));
            AddProperty("vidUdLichnBuh", reader.Read("ВыдУдЛичнБух"));
            AddProperty("dataUdLichnBuh", reader.Read("ДатаУдЛичнБух"));
            AddProperty("adrBuhRf", reader.Read("АдрМЖБухРФ"));
            AddProperty("adrBuhRez", reader.Read("АдрМЖБухРез"));
            AddProperty("innUpPred", reader.Read("ИННУпПред"));
            AddProperty("phoneUpPred", reader.Read("ТелСлужУпПред"));
            AddProperty("udLichnUpPred", reader.Read("УдЛичнУпПред"));
            AddProperty("vidUdLichnUpPred", reader.Read("ВыдУдЛичнУпПред"));
            AddProperty("dataUdLichnUpPred", reader.Read("ДатаУдЛичнУпПред"));
            AddProperty("adrUpPredRf", reader.Read("АдрМЖУпПредРФ"));
            AddProperty("adrUpPredRez", reader.Read("АдрМЖУпПредРез"));

            // The three period requisites are read only now and passed on together to
            // AddReportProperties.
            string year = reader.Read("ГодПериодОтч"); 
            string period = reader.Read("НомерПериодОтч");
            string flagPeriod = reader.Read("ПризПериодОтч");

            AddReportProperties(vidDoc, year, period, flagPeriod, nomCorr);
        }

        /// <summary>
        /// Same steps as the text collector's version, including bounds stored only when both are
        /// set, except that the code is stored only as AccountingPeriodCode.
        /// </summary>
        private void AddReportProperties(string vidDoc, string year, string period, string flagPeriod, string nomCorr)
        {
            string periodDescription = helper.BuildPeriodDescription(year, period, flagPeriod);
            AddReportDescription(year, periodDescription, vidDoc, nomCorr);
            DateTime periodBegin;
            DateTime periodEnd;
            helper.InitPeriods(classificationSnapshot, gfv, year, period, flagPeriod, out periodBegin, out periodEnd);
            if (periodBegin != DateTime.MinValue && periodEnd != DateTime.MinValue)
            {
                AddProperty("AccountingPeriodBegin", periodBegin.Ticks.ToString());
                AddProperty("AccountingPeriodEnd", periodEnd.Ticks.ToString());
            }
            int rpCode = helper.F3ConvertToReportingPeriod(flagPeriod, period);
            AddProperty("AccountingPeriodCode", rpCode.ToString());
        }

        /// <summary>
        /// Same rule as in F3PropertiesCollector: null for null, empty or comma-and-whitespace-only
        /// input, otherwise the original string untouched. Example: "," splits into no entries and
        /// gives null.
        /// </summary>
        private static string GetReqValue(string str)
        {
            if (string.IsNullOrEmpty(str)) return null;
            var splitted =
                str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (splitted.Length == 0 || splitted.All(s => String.IsNullOrEmpty(s) || s.Trim() == ""))
                return null;
            return str;
        }
    }
}
