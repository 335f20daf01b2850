/*
 * Collects report properties from FNS-style XML reports into the inherited `properties`
 * collection. GetProperties runs the base pass first, then may add one payment-order property.
 * That step rereads the stream as an XDocument and uses entries already in `properties`, so it
 * must come after the base pass. Collect writes the ID file parts first, then the payer, then flat
 * attributes and signer data, and then one period branch chosen by form code or classification.
 * All reads go through XmlRequisiteReaderLegacy paths of the form "Node@Attr" or "Parent/Child".
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.DataLoad;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    public class F5PropertiesCollector : XmlPropertiesCollector
    {
        /// <summary>
        /// Decides whether a payment-order property is needed and computes it; its property name is
        /// supplied by the helper itself.
        /// </summary>
        protected readonly IPaymentOrderHelper paymentOrderHelper;
        /// <summary>
        /// Culture used for the date parses in Collect, so ДатаНачОсв and ДатаРасч are read in the
        /// ru-RU day.month.year order.
        /// </summary>
        protected readonly CultureInfo russianCultureInfo = CultureInfo.GetCultureInfo("ru-RU");

        /// <summary>
        /// Replaces the inherited helper with an FnsHelper, which is later used for GetFormatCode
        /// and PreparePeriod.
        /// </summary>
        public F5PropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
            helper = new FnsHelper(classificationSnapshot);
            paymentOrderHelper = new PaymentOrderHelper(gfv, classificationSnapshot);
        }

        /// <summary>
        /// Returns the same `properties` instance that the base pass and AddPaymentOrderProperties
        /// filled.
        /// </summary>
        public override NameValueCollection GetProperties(Stream file)
        {
            base.GetProperties(file);

            // NeedCollect inspects what the base pass produced, so swapping these two steps would
            // test an unfilled collection.
            if (paymentOrderHelper.NeedCollect(properties))
                AddPaymentOrderProperties(file);

            return properties;
        }


        /// <summary>
        /// Tries the payer layouts in a fixed order, and the first INN path that yields a value
        /// decides the branch. For example, a file with both НПЮЛ@ИННЮЛ and СвНП@ИННЮЛ takes the
        /// НПЮЛ branch. Legal entities get INN, KPP and name, while individuals and sole traders
        /// get INN and FIO. When no listed path matches, the raw fallback at the end runs.
        /// </summary>
        private void AddPayerProperties(XmlRequisiteReaderLegacy reader)
        {
            string inn;
            if ((inn = reader.Read("НПЮЛ@ИННЮЛ")) != null)
            {
                // The organisation name prefers НаимОрг and falls back to НаимЮЛ when that
                // attribute is absent.
                AddUlPayerProperties(inn, reader.Read("НПЮЛ@КПП"), reader.Read("НПЮЛ@НаимОрг") ?? reader.Read("НПЮЛ@НаимЮЛ"));
            }
            else if ((inn = reader.Read("НПФЛ@ИННФЛ") ?? reader.Read("НПФЛ/ИННФЛ")) != null)
            {
                // The nested НПФЛ/ФИО path is tried before a bare ФИО node.
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("НПФЛ/ФИО", " ") ?? reader.ReadFio("ФИО", " "));
            }
            else if ((inn = reader.Read("НПИП@ИННИП")) != null)
            {
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("НПИП/ФИОИП", " ") ?? reader.ReadFio("ФИОИП", " "));
            }
            else if ((inn = reader.Read("НПИП@ИННФЛ")) != null)
            {
                // Same FIO lookup as the ИННИП case above; only the INN attribute name differs.
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("НПИП/ФИОИП", " ") ?? reader.ReadFio("ФИОИП", " "));
            }
            else if ((inn = reader.Read("СведФЛ1@ИННФЛ")) != null)
            {
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("ФИОФЛ", " "));
            }
            else if ((inn = reader.Read("СвПрУчЦБ@ИННЮЛ")) != null)
            {
                AddUlPayerProperties(
                    inn,
                    reader.Read("СвПрУчЦБ@КПП"),
                    reader.Read("СвПрУчЦБ@НаимОрг"));
            }
            else if ((inn = reader.Read("СвНП/СведЮЛ@ИННЮЛ")) != null)
            {
                // Name and KPP are read from the same СведЮЛ node as the INN.
                AddUlPayerProperties(
                    inn,
                    reader.Read("СвНП/СведЮЛ@КПП"),
                    reader.Read("СвНП/СведЮЛ@НаимОрг"));
            }
            else if ((inn = reader.Read("СвНП/СведИП@ИННИП")) != null)
            {
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("СведИП/ФИОИП", " "));
            }
            else if ((inn = reader.Read("СвНП/СведИП@ИННФЛ")) != null)
            {
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("СведИП/ФИОИП", " "));
            }
            else if ((inn = reader.Read("СведЮЛ@ИННЮЛ")) != null)
            {
                AddUlPayerProperties(
                    inn,
                    reader.Read("СведЮЛ@КПП"),
                    reader.Read("СведЮЛ@НаимОрг"));
            }
            else if ((inn = reader.Read("СведИП@ИННИП")) != null)
            {
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("ФИОИП", " "));
            }
            else if ((inn = reader.Read("СвНП@ИННЮЛ")) != null)
            {
                AddUlPayerProperties(
                    inn,
                    reader.Read("СвНП@КПП"),
                    reader.Read("СвНП@НаимОрг"));
            }
            else if ((inn = reader.Read("СвНП@ИННФЛ")) != null)
            {
                AddFlPayerProperties(
                    inn,
                    reader.ReadFio("СвНП/ФИО", " "));
            }
            else
            {
                // Reached only when none of the INN paths above matched. Values go straight to the
                // inherited AddPayerProperties, and fioNP is set separately from the sole-trader
                // or individual FIO.
                AddPayerProperties(
                    reader.Read("НПЮЛ@ИННЮЛ"),
                    reader.Read("ИННФЛ") ?? reader.Read("ИННИП"),
                    reader.Read("КПП"),
                    reader.Read("НПЮЛ@НаимОрг"));
                AddProperty("fioNP", reader.ReadFio("НПИП/ФИОИП", " ") ?? reader.ReadFio("НПФЛ/ФИО", " "));
                return;
            }
        }

        /// <summary>
        /// INN and KPP are passed on even when null; PayerName is added only for a non-empty name.
        /// </summary>
        protected void AddUlPayerProperties(string inn, string kpp, string naimOrg)
        {
            AddProperty("INN", inn);
            AddProperty("KPP", kpp);
            if (!string.IsNullOrEmpty(naimOrg))
                AddProperty("PayerName", naimOrg);
        }

        /// <summary>
        /// Individuals have no KPP here. The same FIO becomes both PayerName and fioNP, and both
        /// are skipped when it is null or empty.
        /// </summary>
        protected void AddFlPayerProperties(string inn, string fio)
        {
            AddProperty("INN", inn);
            if (!string.IsNullOrEmpty(fio))
                AddProperty("PayerName", fio);
            if (!string.IsNullOrEmpty(fio))
                AddProperty("fioNP", fio);
        }


        /// <summary>
        /// The ID file and payer come first, then flat attributes and signer data, then exactly one
        /// period branch, and finally the flags that depend on prPodp.
        /// </summary>
        protected override void Collect(XmlRequisiteReaderLegacy reader)
        {
            AddPropertiesFromIdFile(reader);
            AddPayerProperties(reader);

            AddProperty("ПоМесту", reader.Read("ПоМесту"));
            AddProperty("КодНО", reader.Read("КодНО"));
            AddProperty("ВерсПрог", reader.Read("ВерсПрог"));
            AddProperty("okved", reader.Read("СвНП@ОКВЭД"));
            AddProperty("phone", reader.Read("Тлф"));
            AddProperty("OKTMO", reader.Read("СвНП@ОКТМО"));
            AddProperty("reorganizationForm", reader.Read("СвРеоргЮЛ@ФормРеорг"));
            AddProperty("reorganizationInn", reader.Read("СвРеоргЮЛ@ИННЮЛ"));
            AddProperty("reorganizationKpp", reader.Read("СвРеоргЮЛ@КПП"));
            AddProperty("NomPor", reader.Read("НомПор"));
            AddProperty("NomInMatK", reader.Read("НомИнМатК"));
            AddProperty("PrizPlat", reader.Read("СвНП@ПризПлат"));
            AddProperty("DataRasch", reader.Read("ДатаРасч"));
            AddProperty("NomDogIT", reader.Read("СвНП@НомДогИТ"));

            AddProperty("fioPodp", reader.ReadFio("Подписант/ФИО", " "));
            AddProperty("naimDocUpPred", reader.Read("Подписант/СвПред@НаимДок"));

            // Signer organisation, prPodp and ПрОтпр are collected only for forms the
            // classification does not treat as warrants.
            if (!classificationSnapshot.ClassificationTrash.IsSomeWarrant(gfv))
            {
                AddProperty("naimOrgUpPred", reader.Read("Подписант/СвПред@НаимОрг"));

                AddProperty("prPodp", reader.Read("Подписант@ПрПодп"));
                var prizOtprup = reader.Read("ПризОтпрУП");
                if(!string.IsNullOrEmpty(prizOtprup))
                    AddProperty("ПрОтпр", prizOtprup);
            }

            if (classificationSnapshot.ClassificationTrash.IsBuhStatActualForm(gfv))
                AddProperty("OKPO", reader.Read("СвНП@ОКПО"));

            // The correction number is shared by every period branch below except the first, which
            // passes "0".
            var nomKorr = reader.Read("НомКорр");

            // For this form code the year comes from ДатаНачОсв with period "34". If the date does
            // not parse, the out value stays default(DateTime), so the year is written as "0001".
            if (gfv.GetGF() == 107000)
            {
                DateTime.TryParse(reader.Read("ДатаНачОсв"), russianCultureInfo, DateTimeStyles.None, out var availibilityStartDate);
                AddReportProperties("0", availibilityStartDate.Year.ToString("0000"), "34");
            }
            else if (gfv.GetGF() == 116000)
            {
                // For example, a ДатаРасч of "15.03.2023" gives year "2023" with period "34". An
                // unparsable or missing date falls back to ОтчетГод and Период.
                if (DateTime.TryParse(reader.Read("ДатаРасч"), russianCultureInfo, DateTimeStyles.None, out var calculationDate))
                    AddReportProperties(nomKorr, calculationDate.Year.ToString("0000"), "34");
                else
                    AddReportProperties(nomKorr, reader.Read("ОтчетГод"), reader.Read("Период"));
            }
            else if (classificationSnapshot.ClassificationTrash.IsRepresentation(gfv) && !classificationSnapshot.ClassificationTrash.IsRepresentationWarrant(gfv))
            {
                // The inherited path getters choose one source in priority order: a single date,
                // then year plus period code, then a begin and end pair. If none is available,
                // only the correction data and a format-code description are stored.
                var datePath = GetDatePath();
                var periodCodePath = GetPeriodCodePath();
                var yearPath = GetYearPath();
                var beginPeriodPath = GetBeginPeriodPath();
                var endPeriodPath = GetEndPeriodPath();

                // datePath is compared only with the empty string, while the later paths are
                // skipped when null or empty.
                if (datePath != string.Empty)
                {
                    AddReportProperties(nomKorr, null, null, reader.Read(datePath));
                }
                else if (!string.IsNullOrEmpty(yearPath))
                {
                    AddReportProperties(nomKorr, reader.Read(yearPath), reader.Read(periodCodePath));
                }
                else if (!string.IsNullOrEmpty(beginPeriodPath) && !string.IsNullOrEmpty(endPeriodPath))
                {
                    AddReportProperties(nomKorr, null, null, null, reader.Read(beginPeriodPath), reader.Read(endPeriodPath));
                }
                else
                {
                    AddCorrProperties(nomKorr);
                    AddProperty("AccountDescription", "код: " + helper.GetFormatCode(gfv));
                }
            }
            else
            {
                // Every period source is passed at once; the inherited AddReportProperties works
                // from whichever of them are non-null.
                AddReportProperties(nomKorr, reader.Read("ОтчетГод"), reader.Read("Период"),
                    reader.Read(GetDatePath()),
                    reader.Read(GetBeginPeriodPath()), reader.Read(GetEndPeriodPath()));
            }

            var knd = classificationSnapshot.ClassificationTrash.GetContentType(gfv) == ContentType.Parametrised;

            // Stored as "true" or "false" in lower case, depending on whether the content type is
            // Parametrised.
            AddProperty("mriCodeProvidedByForm", knd.ToString().ToLower());

            AddProperty("naimDocUpPred", reader.Read("Подписант/СвПред@НаимДок"));

            // prPodp is read back from `properties`, so for warrant forms, where the block above
            // did not run, it is whatever the collection already holds. The first FIO found wins,
            // starting with the signer and then the payer nodes in the order listed.
            if (classificationSnapshot.ClassificationTrash.NeedBossName(gfv, properties["prPodp"]))
                AddProperty("BossName", reader.ReadFio("Подписант/ФИО", " ") ??
                                        reader.ReadFio("НПЮЛ/ФИО", " ") ??
                                        reader.ReadFio("НПФЛ/ФИО", " ") ??
                                        reader.ReadFio("СведФЛ1/ФИОФЛ", " ") ??
                                        reader.ReadFio("НПФЛ3/ФИОФЛ", " "));

            // The flag is written only as "true"; when the condition fails the key is simply not
            // added.
            if (classificationSnapshot.ClassificationTrash.FormWithRepresentative(gfv, properties["prPodp"]))
            {
                AddProperty("FormWithRepresentative", "true");
            }
        }

        /// <summary>
        /// FnsHelper.ParseIdFile splits the ИдФайл value into prefix, recipient, MRI code,
        /// corrected file name, sender INN and KPP, and document id. Each part is stored under its
        /// own key.
        /// </summary>
        protected void AddPropertiesFromIdFile(XmlRequisiteReaderLegacy reader)
        {
            AddProperty("ИдФайл", reader.Read("ИдФайл"));

            string prefix, idPol, mriCode, correctFileName, senderInn, senderKpp, docId;
            FnsHelper.ParseIdFile(gfv, reader.Read("ИдФайл"), out prefix, out idPol, out mriCode, out correctFileName, out senderInn, out senderKpp, out docId);

            AddProperty("idPolFromIdFile", idPol);
            AddProperty("CorrectFileName", correctFileName);

            var isBuhStatActualForm = classificationSnapshot.ClassificationTrash.IsBuhStatActualForm(gfv);

            // For current accounting-statistics forms, IDPol comes from Документ@КодТОГС, and the
            // recipient parsed from ИдФайл is kept as PrevIDPol. Other forms use the parsed
            // recipient directly.
            AddProperty("IDPol", isBuhStatActualForm ? reader.Read("Документ@КодТОГС") : idPol);
            if (isBuhStatActualForm)
            {
                AddProperty("PrevIDPol", idPol);
            }

            AddProperty("MriCode", mriCode);
            AddProperty("senderInn", senderInn);
            AddProperty("senderKpp", senderKpp);
            AddProperty("senderName", reader.Read("СвПред@НаимОрг"));

            AddProperty("IdFilePrefix", prefix);
            AddProperty("docId", docId);
        }

        /// <summary>
        /// The base pass has already read the stream, so it is rewound before loading; this needs a
        /// seekable stream. The document date comes from /Файл/Документ@ДатаДок, and a missing
        /// element or attribute yields null through the null-conditional chain.
        /// </summary>
        protected void AddPaymentOrderProperties(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            var document = XDocument.Load(System.Xml.XmlReader.Create(stream));

            long periodBegin, periodEnd;
            // A period code is built only when both AccountingPeriodBegin and AccountingPeriodEnd
            // parse as long. For example, a missing or non-numeric begin value gives null.
            var periodCode = long.TryParse(properties["AccountingPeriodBegin"], out periodBegin) && long.TryParse(properties["AccountingPeriodEnd"], out periodEnd)
                ? helper.PreparePeriod(periodBegin, periodEnd, true)
                : null;

            AddProperty(paymentOrderHelper.PropertyName, paymentOrderHelper.CollectProperty(document, document.XPathSelectElement("/Файл/Документ")?.Attribute("ДатаДок")?.Value, periodCode, properties["AccountingYear"], properties["PeriodCode"]));
        }

        /// <summary>
        /// Returns null when the node has no КодРегион, and otherwise builds the comma-joined
        /// address from that node's attributes.
        /// </summary>
        protected string ReadAddress(string nodeName, XmlRequisiteReaderLegacy reader)
        {
            var countryCode = reader.Read(nodeName + "@КодРегион");
            if (countryCode == null)
                return null;
            return GetAddress(
                reader.Read(nodeName + "@КодРегион"),
                reader.Read(nodeName + "@Индекс"),
                reader.Read(nodeName + "@Район"),
                reader.Read(nodeName + "@Город"),
                reader.Read(nodeName + "@НаселПункт"),
                reader.Read(nodeName + "@Улица"),
                reader.Read(nodeName + "@Дом"),
                reader.Read(nodeName + "@Корпус"),
                reader.Read(nodeName + "@Кварт"));
        }

        /// <summary>
        /// Produces ten comma-separated fields starting with the literal "643", then index, then
        /// region code, with null parts left empty. Example: code "01", index "123456" and the rest
        /// null give "643,123456,01,,,,,,,".
        /// </summary>
        protected string GetAddress(string code, string index, string district, string city, string locality, string street, string house, string housing, string flat)
        {
            if(code == null)
                return null;
            return "643" + "," + index + "," + code + "," + district + "," + city + "," + locality + "," + street + "," + house + "," + housing + "," + flat;
        }

        /// <summary>
        /// Reads the document kind code and series/number from the node's attributes and joins them
        /// through GetUdLichn.
        /// </summary>
        protected string ReadUdLichn(string nodeName, XmlRequisiteReaderLegacy reader)
        {
            var code = reader.Read(nodeName + "@КодВидДок");
            var number = reader.Read(nodeName + "@СерНомДок");
            return GetUdLichn(code, number);
        }

        /// <summary>
        /// Null only when both parts are null; otherwise a missing part is left empty, so code "21"
        /// with no number gives "21,".
        /// </summary>
        protected string GetUdLichn(string code, string number)
        {
            if (code == null && number == null)
                return null;
            return code + "," + number;
        }

        /// <summary>
        /// Null only when both surname and first name are null. The patronymic and its space are
        /// appended only when non-empty, so surname "A" with no first name and an empty patronymic
        /// gives "A ".
        /// </summary>
        protected string GetFio(string f, string i, string o)
        {
            if (f == null && i == null)
                return null;
            return f + " " + i + (!String.IsNullOrEmpty(o) ? " " + o : o);
        }


    }
}
