/*
 * Reads a text-format form through TextRequisiteReader and turns its requisites into named
 * properties. These cover the file identifier, sender INN/KPP and correction state, and the
 * sender, head, accountant and representative details. They also include a generated file name and
 * reporting-period data. FnsHelperFormat3 parses ИдДок and supplies period descriptions, period
 * bounds and the reporting-period code. Order inside Collect matters: GetSenderRequisites must run
 * before the file name is built, because the name reads senderInn and senderKpp back from the
 * collection. Because AddProperty keeps the first value, an earlier line wins over a later one
 * writing the same name.
 */
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers;
using Kontur.FormsClassification.Core;
using TelnoVik.GARLENOR.DOM;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using Kontur.FormsClassification;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector
{
    internal class F3PropertiesCollector : BaseTxtPropertiesCollector
    {
        /// <summary>
        /// Built for this gfv in the constructor and used for ИдДок parsing and all period
        /// calculations.
        /// </summary>
        protected readonly FnsHelperFormat3 helper;

        public F3PropertiesCollector(int gfv, IClassificationSnapshot classificationSnapshot)
            : base(gfv, classificationSnapshot)
        {
            helper = new FnsHelperFormat3(gfv, classificationSnapshot);
        }

        protected override void Collect(TextRequisiteReader reader)
        {
            AddProperty("ИдФайл", reader.Read("ИдФайл"));
            // Stores senderInn and senderKpp taken from ИдФайл; they must be present before the
            // Filename step below reads them.
            GetSenderRequisites(reader.Read("ИдФайл"));

            string vidDoc = reader.Read("ПризВидДок");
            bool isCorrective = VidDocHelper.IsCorrective3Format(vidDoc);
            string nomCorr = reader.Read("НомерКорр");
            // A non-corrective document always gets "0"; a corrective one gets НомерКорр, or "0"
            // when that requisite is absent.
            AddProperty("CorrectionNumber", isCorrective ? (nomCorr ?? "0") : "0");
            
            AddProperty("ContentType", "plain866");
            AddProperty("FilenamePrefix", "O");

            var year = reader.Read("ГодПериодОтч");

            int year4Format;
            // A missing or non-numeric year leaves year4Format at 0, and that 0 is what
            // FileName.GetFileName receives.
            int.TryParse(year, out year4Format);

            var idDoc = reader.Read("ИдДок");
            string idFromIdDoc;
            string version;
            string idPol;
            int mriCode;
            helper.ParseIdDoc(idDoc, out idFromIdDoc, out idPol, out version);
            // The identifier part parsed from ИдДок becomes mriCode, which stays 0 when it is not
            // numeric.
            int.TryParse(idFromIdDoc, out mriCode);
            // Falls back to ФИО when НаимЮЛПол is absent.
            AddProperty("PayerName", reader.Read("НаимЮЛПол") ?? reader.Read("ФИО"));
            AddProperty("phoneOtpr", reader.Read("ТелОтпр"));
            AddProperty("emailOtpr", reader.Read("EmailОтпр"));
            AddProperty("dolzhnOtpr", reader.Read("ДолжнОтпр"));
            // GetReqValue turns an empty or comma-and-space-only ФИООтпр into null so that
            // ФИООтпрФЛ is tried instead.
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
            // Read directly from the ИдПол requisite and used both for the file name and as IDPol
            // below.
            var idPolFromIdDoc = reader.Read("ИдПол");
            try
            {
                // senderKpp is null when ИдФайл matched only the 12-digit pattern, since
                // GetSenderRequisites then stores just the INN; any exception from GetFileName is
                // swallowed, leaving Filename and CorrectFileName unset.
                AddProperty("Filename", FileName.GetFileName(idPolFromIdDoc, null, properties["senderInn"],
                    properties["senderKpp"], year4Format, mriCode));
                // Copies Filename; if Filename was not stored, the indexer returns null and this
                // call adds nothing.
                AddProperty("CorrectFileName", properties["Filename"]);
            }
            catch 
            {
            }


            // УпПред is tried first, then ФИОУпПред; a non-null result also marks the form as
            // having a representative.
            string representativeRequisite = GetReqValue(reader.Read("УпПред")) ?? GetReqValue(reader.Read("ФИОУпПред"));
            AddProperty("RepresentativeName", representativeRequisite);
            if(representativeRequisite != null)
                AddProperty("FormWithRepresentative", "true");
            // Same fallback pattern: ФИОРук first, then ФИО.
            AddProperty("BossName", GetReqValue(reader.Read("ФИОРук")) ?? GetReqValue(reader.Read("ФИО")));
            AddProperty("IDDoc", idDoc);
            AddProperty("VidDoc", vidDoc);
            AddProperty("IsCorrective", isCorrective ? "true" : "false");

            // Adds the period text, period bounds and period codes after the sender and head
            // properties.
            AddReportProperties(vidDoc, year, reader.Read("НомерПериодОтч"), reader.Read("ПризПериодОтч"), nomCorr);

            AddProperty("ВерсПрог", reader.Read("ВерсПрог"));
            AddProperty("ВерсФорм", reader.Read("ВерсФорм"));
            AddProperty("IDPol", idPolFromIdDoc);


            // The legal-entity ИННЮЛ is preferred over ИННФЛ.
            AddProperty("INN", reader.Read("ИННЮЛ") ?? reader.Read("ИННФЛ"));
            
            AddProperty("KPP", reader.Read("КППЮЛ"));
        }

        /// <summary>
        /// Returns the input unchanged unless it is null, empty or made only of commas and
        /// whitespace, in which case it returns null. Example: " , ," splits into " " and " ", both
        /// blank after trimming, so the result is null; "А,Б" is returned whole, untrimmed.
        /// </summary>
        private static string GetReqValue(string str)
        {
            if (string.IsNullOrEmpty(str)) return null;
            var splitted =
                str.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
            if (splitted.Length == 0 || splitted.All(s => String.IsNullOrEmpty(s) || s.Trim() == ""))
                return null;
            return str;
        }

        /// <summary>
        /// Legal-entity ID: 10-digit INN, one or more '*', then a KPP of four digits, two
        /// characters from 0-9, a-f or A-Z, and three digits.
        /// </summary>
        private static readonly Regex ulIdStart = new Regex(@"^(?<inn>\d{10})\*\**(?<kpp>\d{4}[0-9a-fA-Z]{2}\d{3}).*$");
        /// <summary>
        /// A 12-digit INN followed by at least nine '*'. Such an ID never matches ulIdStart,
        /// because its eleventh character is a digit rather than '*'.
        /// </summary>
        private static readonly Regex flIdStart = new Regex(@"^(?<inn>\d{12})\*{9}.*$");

        /// <summary>
        /// Tries the legal-entity pattern first and stores INN and KPP. Otherwise the 12-digit
        /// pattern stores the INN only, and an identifier matching neither adds nothing.
        /// </summary>
        private void GetSenderRequisites(string idFile)
        {
            var match = ulIdStart.Match(idFile);
            if (match.Success)
            {
                AddProperty("senderInn", match.Groups["inn"].Value);
                AddProperty("senderKpp", match.Groups["kpp"].Value);
                return;
            }
            match = flIdStart.Match(idFile);
            if(match.Success)
                AddProperty("senderInn", match.Groups["inn"].Value);
        }

        /// <summary>
        /// Builds the period description first and passes it to AddReportDescription. The period
        /// bounds are stored only when InitPeriods set both to something other than
        /// DateTime.MinValue.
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
                // Bounds are stored as DateTime tick counts in decimal text, so consumers must
                // parse them back as long values.
                AddProperty("AccountingPeriodBegin", periodBegin.Ticks.ToString());
                AddProperty("AccountingPeriodEnd", periodEnd.Ticks.ToString());
            }
            // One code, derived from ПризПериодОтч and НомерПериодОтч, is stored under both
            // AccountingPeriodCode and ReportingPeriodCode.
            int rpCode = helper.F3ConvertToReportingPeriod(flagPeriod, period);
            AddProperty("AccountingPeriodCode", rpCode.ToString());
            AddProperty("ReportingPeriodCode", rpCode.ToString());
        }

        /// <summary>
        /// AccountDescription joins "код: " and the current form's КНД property with "; ", then the
        /// text from VidDocHelper.Build, then the period description, adding no separator between
        /// the last two.
        /// </summary>
        private void AddReportDescription(string year, string periodDescription, string призВидДок, string номерКорр)
        {
            AddProperty("AccountingPeriod", periodDescription);
            AddProperty("AccountingYear", year);
            var description = new StringBuilder();
            var currentForm = classificationSnapshot.Classification.GetForm(gfv);
            description.AppendFormat("код: {0}; ", currentForm.Properties["КНД"]);
            description.Append(VidDocHelper.Build(призВидДок, номерКорр));
            description.Append(periodDescription);
            AddProperty("AccountDescription", description.ToString());
        }
    }
}
