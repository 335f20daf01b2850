/*
 * Builds an FnsDocument for F5-format form data and works as a base class. GetTaxPayer,
 * GetAdditionalProperties and BlackListSpecific are virtual hooks, and
 * FlashAttachmentsNdsPropertiesGetter overrides GetTaxPayer. A missing or unparsable period
 * becomes the full DateTime.MinValue to DateTime.MaxValue range, not null. The extra properties
 * start with Gfv, then the raw keys outside both exclusion lists, then the normalised entries,
 * where earlier non-empty values win.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    using Kontur.FormsClassification.Tools;

    public class FlashF5PropertiesGetter
    {
        /// <summary>
        /// Both period bounds must parse as long DateTime ticks; otherwise the widest possible
        /// range is used.
        /// </summary>
        public IFnsDocument GetDocument(int gfv, string formName, string shortFormName, string knd, NameValueCollection properties)
        {
            DatePeriod period;
            long periodBegin, periodEnd;
            if (long.TryParse(properties["AccountingPeriodBegin"], out periodBegin) && long.TryParse(properties["AccountingPeriodEnd"], out periodEnd))
                period = new DatePeriod(new DateTime(periodBegin), new DateTime(periodEnd));
            else
                period = new DatePeriod(DateTime.MinValue, DateTime.MaxValue);
            var payer = GetTaxPayer(properties);

            var inn = properties["idPolFromIdFile"];
            var mriCode = properties["MriCode"];
            // Only an explicitly empty MriCode is replaced by the recipient INN from
            // idPolFromIdFile.
            if (inn != null && mriCode == string.Empty)
                mriCode = inn;
            var additionalProperties = GetAdditionalProperties(gfv, properties);
            // senderKpp falls back to an empty string. IsCorrective must be exactly "true" to give
            // "корректирующий".
            return new FnsDocument(
                null,
                properties["FormName"] ?? formName,
                shortFormName,
                knd,
                properties["IsCorrective"] == "true" ? "корректирующий" : "первичный",
                period,
                properties["senderInn"],
                properties["senderKpp"] ?? "",
                payer,
                inn,
                properties["mriCodeProvidedByForm"] == "true",
                mriCode,
                properties["TypeInf"],
                properties["КодНО"],
                additionalProperties,
                gfv);
        }

        /// <summary>
        /// The name falls back to fioNP, which is also passed as the person name.
        /// </summary>
        protected virtual TaxPayer GetTaxPayer(NameValueCollection nvc)
        {
            var fioNP = nvc["fioNP"];
            var payerName = nvc["PayerName"];
            var bossInn = nvc["INN"];
            var bossKpp = nvc["KPP"];
            return new TaxPayer(payerName ?? fioNP, bossInn, bossKpp, fioNP);
        }
 
        protected virtual List<PropEntry> GetAdditionalProperties(int gfv, NameValueCollection properties)
        {
            var result = new List<PropEntry>();
            result.Add("Gfv", gfv.ToString());
            // Both exclusion lists are applied ignoring case, so a subclass can drop more keys
            // from the raw copy through BlackListSpecific. Keys with null values are skipped.
            foreach (var key in properties.AllKeys.Except(blackList, System.StringComparer.OrdinalIgnoreCase).Except(BlackListSpecific(), System.StringComparer.OrdinalIgnoreCase))
                result.AddIfNotNull(key, properties[key]);
            var code = properties["PeriodCode"];
            // Both "0" and a missing code map to "34".
            result.Add("ReportingPeriodCode", code != "0" && code != null ? code : "34");
            // okved is blacklisted, so it is added only here and only when present.
            result.AddIfNotNull("okved", properties["okved"]);
            result.AddIfNotNull("ReportingYear", properties["AccountingYear"]);
            // When the entry is added, its value comes from VidDoc, defaulting to "0".
            if (IdHelperCore.GetGF(gfv) != 106200) // В Декларации по прибыли ФНО-69 типовое отличие отсутствует
                result.Add("CorrectionNumber", properties["VidDoc"] ?? "0");
            result.AddIfNotNull("FilenamePrefix", properties["IdFilePrefix"]);
            result.Add("ContentType", "xml");
            var fileName = properties["ИдФайл"];
            // CorrectFileName wins. Otherwise ИдФайл "ABC" gives "ABC.xml", and a missing or empty
            // ИдФайл gives null.
            var name = properties["CorrectFileName"] ?? (!string.IsNullOrEmpty(fileName) ? fileName + ".xml" : null);
            result.Add("Filename", name);
            result.AddIfNotNull("FioPodp", properties["fioPodp"]);
            result.AddIfNotNull("ПрПодп", properties["prPodp"]);
            // The raw ИдФайл, which may be null or empty.
            result.Add("IdFile", fileName);
            result.AddIfNotNull("BossName", properties["BossName"]);
            result.AddIfNotNullOrEmpty("NaimOrgUpPred", properties["naimOrgUpPred"]);
            return result;
        }

        /// <summary>
        /// The base adds no extra exclusions. Overrides return further keys to keep out of the raw
        /// copy.
        /// </summary>
        protected virtual string[] BlackListSpecific()
        {
            return new string[0];
        }

        /// <summary>
        /// Besides the keys read above, it excludes several XML path-like keys and period or sender
        /// aliases. Matched ignoring case, together with BlackListSpecific.
        /// </summary>
        private static readonly string[] blackList = 
        {
            "additionalPropertiesNames",
            "FormName",
            "AccountingPeriodBegin",
            "AccountingPeriodEnd",
            "AccountingPeriod",
            "PeriodCode",
            "fioNP",
            "fioPodp",
            "PayerName",
            "INN",
            "KPP",
            "AccountingPeriodCode",
            "AccountingYear",
            "CorrectionNumber",
            "IdFilePrefix",
            "CorrectFileName",
            "fioPred",
            "naimOrgUpPred",
            "КНД",
            "IsCorrective",
            "senderInn",
            "senderKpp",
            "idPolFromIdFile",
            "MriCode",
            "TypeInf",
            "ПоМесту",
            "КодНО",
            "ВерсПрог",
            "prPodp",
            "VidDoc",
            "AccountDescription",
            "senderName",
            "OriginalIdFile",
            "IDPol",
            "ИдФайл",
            "paymentOrderJson",
            "PropertiesVersion",
            "BossName",
            "okved",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@КодРегион",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@ВыдДок",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@ДатаДок",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@КодВидДок",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/УдЛичн/@СерНомДок",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО/@Имя",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО/@Отчество",
            "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/ФИО/@Фамилия",
            "beginDate",
            "endDate",
            "docId",
            "КодЗапр",
            "/Файл/Документ/НДС/СумУплНП/@СумПУ_173.1",
            "/Файл/Документ/НДС/СумУплНП/@СумПУ_173.5",
            "ПризнНал8",
            "ПризнНал8-12",
            "fioRuk",
            "periodDescription",
            "kpsNum",
            "numCorr",
            "ogrn",
            "upoln",
            "fileName",
            "periodBegin",
            "periodEnd",
            "formName",
            "shortFormName",
            "knd",
            "prizVidDoc",
            "sender/inn",
            "sender/kpp",
            "sender/fullName",
            "senderInside/fullName",
            "senderInside/inn",
            "senderInside/kpp",
            "payer/inn",
            "payer/kpp",
            "payer/fio",
            "payer/fullName",
            "ifnsCode",
            "kodNo",
            "isXml",
            "mriCode",
            "mriCodeProvidedByForm",
            "infType",
            "periodBegin",
            "periodEnd",
            "gfv",
        };
    }
}
