/*
 * Extracts properties of a plain-text tax report by reading named requisites through the reader
 * the base initializer holds. Sender INN and KPP are parsed from "ИдФайл" on first access, and the
 * taxpayer from "ИдДок", using two patterns: a 10-digit INN with KPP, or a 12-digit INN followed
 * by nine asterisks. MriCode, TaxPayer and AdditionalProperties are computed on first access and
 * cached in fields. AdditionalProperties draws on most of the other members, including the sender
 * requisites, reporting year, MriCode and filename prefix. ReportingPeriod, IfnsCode and
 * PrizVidDoc are re-read on every access.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;

    using Kontur.FormsClassification.Core;
    using Kontur.FormsClassification.Tools;
    using Kontur.FormsClassification.Trash;

    using TelnoVik.Formats.Fns.ReportingPeriodReaders;

    using FileName = TelnoVik.GARLENOR.DOM.FileName;

    public class PropertiesGetterTxt : PropertiesGetterInitializer, IPropertiesGetter
    {
        /// <summary>
        /// When true, an empty or unmatched "ИдФайл" leaves SenderInn and SenderKpp null instead of
        /// throwing FormatException. It does not relax GetTaxPayer, which still throws on a bad
        /// "ИдДок".
        /// </summary>
        private readonly bool allowBadIdFile;

        /// <summary>
        /// Its current Snapshot supplies the period reading, the reporting year and the filename
        /// prefix checks.
        /// </summary>
        private readonly IClassificationProvider classificationProvider;

        /// <summary>
        /// Matches a 10-digit INN, one or more asterisks, then a 9-character KPP whose fifth and
        /// sixth characters may be lowercase hex letters or uppercase Latin letters.
        /// </summary>
        private static readonly Regex ulIdStart = new Regex(@"^(?<inn>\d{10})\*\**(?<kpp>\d{4}[0-9a-fA-Z]{2}\d{3}).*$");

        /// <summary>
        /// A 12-digit INN followed by exactly nine asterisks where a KPP would stand. For
        /// "123456789012*********rest", the inn group is "123456789012".
        /// </summary>
        private static readonly Regex flIdStart = new Regex(@"^(?<inn>\d{12})\*{9}.*$");

        /// <summary>
        /// Starts as an empty list, so GetMriCode works when no properties were passed.
        /// </summary>
        private readonly IEnumerable<PropEntry> inputProperties = new List<PropEntry>();

        /// <summary>
        /// Null until AdditionalProperties is first read, then holds the built set.
        /// </summary>
        private HashSet<PropEntry> additionalProperties;

        /// <summary>
        /// Set only after a GetSenderRequisites call that does not throw, so the ID file is parsed
        /// once. A call that throws leaves it false, and the next access retries.
        /// </summary>
        private bool idFileParsed;

        /// <summary>
        /// Cached via ??. If GetMriCode returns null, the lookup repeats on every access.
        /// </summary>
        private string mriCode;

        private string senderInn;

        private string senderKpp;

        /// <summary>
        /// Cached via ??. Because GetTaxPayer throws instead of returning null, a failed parse is
        /// retried on each access.
        /// </summary>
        private TaxPayer taxPayer;

        /// <summary>
        /// Builds the base from the raw stream and passes the ClassificationTrash of the provider's
        /// current snapshot.
        /// </summary>
        public PropertiesGetterTxt(
            IClassificationProvider classificationProvider,
            Stream content,
            int gfv,
            AbstractReportingPeriodReader pr,
            bool allowBadIdFile = false)
            : base(content, gfv, pr, classificationProvider.Snapshot.ClassificationTrash)
        {
            this.classificationProvider = classificationProvider;
            this.allowBadIdFile = allowBadIdFile;
        }

        /// <summary>
        /// Reuses an already built requisites reader. The base receives no classification trash
        /// here.
        /// </summary>
        public PropertiesGetterTxt(
            IClassificationProvider classificationProvider,
            IRequisitesReader reader,
            int gfv,
            AbstractReportingPeriodReader pr,
            bool allowBadIdFile = false)
            : base(reader, gfv, pr)
        {
            this.classificationProvider = classificationProvider;
            this.allowBadIdFile = allowBadIdFile;
        }

        /// <summary>
        /// Chains to the stream constructor, then replaces the default empty list with a copy of
        /// the given entries. A null argument keeps the empty list.
        /// </summary>
        public PropertiesGetterTxt(
            IClassificationProvider classificationProvider,
            Stream content,
            int gfv,
            AbstractReportingPeriodReader pr,
            IEnumerable<PropEntry> inputProperties,
            bool allowBadIdFile = false)
            : this(classificationProvider, content, gfv, pr, allowBadIdFile)
        {
            if (inputProperties != null)
                this.inputProperties = new List<PropEntry>(inputProperties);
        }

        /// <summary>
        /// Parses the last eight characters of "ИдДок" as an int, e.g. "…00001234" gives 1234. It
        /// yields 0 when the value is missing, shorter than eight characters, or not numeric,
        /// because TryParse sets 0 on failure.
        /// </summary>
        private int UniqueNumberFromIdDoc
        {
            get
            {
                string idDok = reader.Read("ИдДок");
                if (string.IsNullOrEmpty(idDok) || idDok.Length < 8)
                    return 0;

                int result;
                int.TryParse(idDok.Substring(idDok.Length - 8), out result);
                return result;
            }
        }

        /// <summary>
        /// Maps "1" and "3" to their words and anything else, including null, to "".
        /// GetAdditionalProperties compares this result against the corrective word to choose the
        /// correction number.
        /// </summary>
        public string PrizVidDoc
        {
            get
            {
                switch (reader.Read("ПризВидДок"))
                {
                    case "1":
                        return "первичный";
                    case "3":
                        return "корректирующий";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Triggers the one-time ID file parse. The result may stay null when allowBadIdFile let a
        /// bad value through.
        /// </summary>
        public string SenderInn
        {
            get
            {
                if (!idFileParsed)
                    GetSenderRequisites();
                return senderInn;
            }
        }

        /// <summary>
        /// Null for the 12-digit pattern, which carries no KPP, and also when parsing was allowed
        /// to fail.
        /// </summary>
        public string SenderKpp
        {
            get
            {
                if (!idFileParsed)
                    GetSenderRequisites();
                return senderKpp;
            }
        }

        #region IPropertiesGetter impl

        /// <summary>
        /// Not cached: each access asks the period reader again with the current snapshot.
        /// </summary>
        public DatePeriod ReportingPeriod
        {
            get
            {
                return reportingPeriodReader.Read(reader, classificationProvider.Snapshot, gfv);
            }
        }

        /// <summary>
        /// Read from "ИдПол". KodNo returns the same value.
        /// </summary>
        public string IfnsCode
        {
            get
            {
                return reader.Read("ИдПол");
            }
        }

        public string KodNo
        {
            get
            {
                return IfnsCode;
            }
        }

        public string MriCode
        {
            get
            {
                return mriCode ?? (mriCode = GetMriCode());
            }
        }

        public TaxPayer TaxPayer
        {
            get
            {
                return taxPayer ?? (taxPayer = GetTaxPayer());
            }
        }

        public IEnumerable<PropEntry> AdditionalProperties
        {
            get
            {
                return additionalProperties
                       ?? (additionalProperties = GetAdditionalProperties());
            }
        }

        #endregion

        /// <summary>
        /// Tries the 10-digit pattern first, then the 12-digit one. An empty value or no match
        /// throws FormatException unless allowBadIdFile is set, in which case the fields keep their
        /// current values.
        /// </summary>
        private void GetSenderRequisites()
        {
            string idFile = reader.Read("ИдФайл");
            if (string.IsNullOrEmpty(idFile))
            {
                if (!allowBadIdFile)
                    throw new FormatException("Пустой 'ИдФайл'");
                idFileParsed = true;
                return;
            }

            Match m = ulIdStart.Match(idFile);
            if (m.Success)
            {
                senderInn = m.Groups["inn"].Value;
                senderKpp = m.Groups["kpp"].Value;
            }
            else
            {
                m = flIdStart.Match(idFile);
                if (m.Success)
                    senderInn = m.Groups["inn"].Value;
                else if (!allowBadIdFile)
                    throw new FormatException("ИдФайл не соответствует формату");
            }

            idFileParsed = true;
        }

        private string GetMriCode()
        {
            return inputProperties.GetValueOrDefault("MriCode");
        }

        /// <summary>
        /// Uses "ИдДок", not "ИдФайл". The 10-digit match builds the taxpayer from "НаимЮЛПол" with
        /// INN and KPP. The 12-digit match passes "ФИО" as both first and last argument with a null
        /// KPP. Any other value throws.
        /// </summary>
        private TaxPayer GetTaxPayer()
        {
            string idDok = reader.Read("ИдДок");
            Match m = ulIdStart.Match(idDok);
            if (m.Success)
                return new TaxPayer(reader.Read("НаимЮЛПол"), m.Groups["inn"].Value, m.Groups["kpp"].Value, null);

            m = flIdStart.Match(idDok);
            if (m.Success)
                return new TaxPayer(reader.Read("ФИО"), m.Groups["inn"].Value, null, reader.Read("ФИО"));

            throw new FormatException("ИдДок не соответствует формату");
        }

        private HashSet<PropEntry> GetAdditionalProperties()
        {
            // A missing year becomes 0, which suppresses the ReportingYear entry but is still
            // passed to FileName.GetFileName.
            int year = reportingPeriodReader.GetYear(reader, classificationProvider.Snapshot, gfv) ?? 0;

            string idFile = reader.Read("ИдФайл");
            // These entries are always present. CorrectionNumber is "НомерКорр" only for a
            // corrective document, falling back to "0" when that value is null; every other
            // document gets "0".
            var result = new HashSet<PropEntry>
                         {
                             new PropEntry("IdFile", idFile),
                             new PropEntry(
                                 "ReportingPeriodCode",
                                 reportingPeriodReader.ReportingPeriodCode.ToString("D")),
                             new PropEntry("CorrectionNumber", PrizVidDoc == "корректирующий" ? reader.Read("НомерКорр") ?? "0" : "0"),
                             new PropEntry("ContentType", "plain866"),
                             new PropEntry("FilenamePrefix", GetFilenamePrefix())
                         };
            // Reading SenderInn may run the ID file parse and throw. Filename is added only when
            // an INN was found, and it may receive a null MriCode or SenderKpp.
            if (SenderInn != null)
                result.Add(
                    new PropEntry(
                        "Filename",
                        FileName.GetFileName(IfnsCode, MriCode, SenderInn, SenderKpp, year, UniqueNumberFromIdDoc)));
            if (year != 0)
                result.Add(new PropEntry("ReportingYear", year.ToString()));

            // GetReqValue turns comma-only values such as ", ," into null, so the ?? falls through
            // to "ФИОУпПред" in that case.
            string representSurname = GetReqValue(reader.Read("УпПред")) ?? GetReqValue(reader.Read("ФИОУпПред"));
            if (!string.IsNullOrEmpty(representSurname))
            {
                result.Add(new PropEntry("RepresentativeName", representSurname));
                result.Add(new PropEntry("FormWithRepresentative", "true"));
            }

            // Unlike the entries below, BossName is added with Add even when both sources give
            // null.
            result.Add(new PropEntry("BossName", GetReqValue(reader.Read("ФИОРук")) ?? GetReqValue(reader.Read("ФИО")))); 
            // The remaining sender, head, accountant and representative requisites go through
            // AddIfSignificant rather than Add.
            result.AddIfSignificant(new PropEntry("phoneOtpr", reader.Read("ТелОтпр"))); 
            result.AddIfSignificant(new PropEntry("emailOtpr", reader.Read("EmailОтпр"))); 
            result.AddIfSignificant(new PropEntry("dolzhnOtpr", reader.Read("ДолжнОтпр"))); 
            result.AddIfSignificant(new PropEntry("fioOtpr", GetReqValue(reader.Read("ФИООтпр")) ?? GetReqValue(reader.Read("ФИООтпрФЛ"))));
            result.AddIfSignificant(new PropEntry("naimOtpr", reader.Read("НаимОтпрЮл")));
            result.AddIfSignificant(new PropEntry("ogrn", reader.Read("ОГРН")));
            result.AddIfSignificant(new PropEntry("innRuk", reader.Read("ИННРук")));
            result.AddIfSignificant(new PropEntry("phoneRuk", reader.Read("ТелСлужРук")));
            result.AddIfSignificant(new PropEntry("udLichnRuk", reader.Read("УдЛичнРук")));
            result.AddIfSignificant(new PropEntry("vidUdLichnRuk", reader.Read("ВыдУдЛичнРук")));
            result.AddIfSignificant(new PropEntry("dataUdLichnRuk", reader.Read("ДатаУдЛичнРук")));
            result.AddIfSignificant(new PropEntry("adrRukRf", reader.Read("АдрМЖРукРФ")));
            result.AddIfSignificant(new PropEntry("adrRukRez", reader.Read("АдрМЖРукРез")));
            result.AddIfSignificant(new PropEntry("fioBuh", GetReqValue(reader.Read("ФИОБух"))));
            result.AddIfSignificant(new PropEntry("innBuh", reader.Read("ИННБух")));
            result.AddIfSignificant(new PropEntry("phoneBuh", reader.Read("ТелСлужБух")));
            result.AddIfSignificant(new PropEntry("udLichnBuh", reader.Read("УдЛичнБух")));
            result.AddIfSignificant(new PropEntry("vidUdLichnBuh", reader.Read("ВыдУдЛичнБух")));
            result.AddIfSignificant(new PropEntry("dataUdLichnBuh", reader.Read("ДатаУдЛичнБух")));
            result.AddIfSignificant(new PropEntry("adrBuhRf", reader.Read("АдрМЖБухРФ")));
            result.AddIfSignificant(new PropEntry("adrBuhRez", reader.Read("АдрМЖБухРез")));
            result.AddIfSignificant(new PropEntry("innUpPred", reader.Read("ИННУпПред")));
            result.AddIfSignificant(new PropEntry("phoneUpPred", reader.Read("ТелСлужУпПред")));
            result.AddIfSignificant(new PropEntry("udLichnUpPred", reader.Read("УдЛичнУпПред")));
            result.AddIfSignificant(new PropEntry("vidUdLichnUpPred", reader.Read("ВыдУдЛичнУпПред")));
            result.AddIfSignificant(new PropEntry("dataUdLichnUpPred", reader.Read("ДатаУдЛичнУпПред")));
            result.AddIfSignificant(new PropEntry("adrUpPredRf", reader.Read("АдрМЖУпПредРФ")));
            result.AddIfSignificant(new PropEntry("adrUpPredRez", reader.Read("АдрМЖУпПредРез")));
            return result;
        }

        /// <summary>
        /// The first check wins. For example, a form passing IsSpirtForm with format id 5 gives
        /// "A5", one passing IsIonForm gives "z", and all others give "O".
        /// </summary>
        private string GetFilenamePrefix()
        {
            IClassificationTrash classificationTrash = classificationProvider.Snapshot.ClassificationTrash;
            if (classificationTrash.IsSpirtForm(gfv))
                return "A" + gfv.GetFormatId().ToString("0");
            if (classificationTrash.IsIonForm(gfv))
                return "z";
            return "O";
        }

        /// <summary>
        /// Returns the original string unchanged, not a split part, unless every comma-separated
        /// piece is blank. For example, " , ," and ",,," give null, while "A,B," is returned whole.
        /// </summary>
        private static string GetReqValue(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;
            string[] parts = str.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts.All(s => string.IsNullOrEmpty(s) || s.Trim() == ""))
                return null;
            return str;
        }
    }
}
