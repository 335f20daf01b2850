/*
 * Builds an FnsDocument for F3-format form data. GetDocument derives the period, the sender and
 * the payer from fixed keys. It uses IDPol both as the recipient INN and as the inspection code
 * argument, and asks the injected IClassificationTrash whether the gfv content type is XML.
 * GetAdditionalProperties adds Gfv, then copies the non-blacklisted keys, then adds the normalised
 * entries; because Add keeps earlier non-empty values, the order decides which value wins.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    using Kontur.FormsClassification.Trash;

    public class FlashF3PropertiesGetter
    {
        private readonly IClassificationTrash classificationTrash;

        public FlashF3PropertiesGetter(IClassificationTrash classificationTrash)
        {
            this.classificationTrash = classificationTrash;
        }

        /// <summary>
        /// The period is null unless both bounds parse as long DateTime ticks. Only IsCorrective
        /// equal to "true" gives "корректирующий"; anything else, including missing, gives
        /// "первичный".
        /// </summary>
        public FnsDocument GetDocument(int gfv, string formName, string shortFormName, string knd, NameValueCollection properties)
        {
            DatePeriod period = null;
            long periodBegin, periodEnd;
            if (long.TryParse(properties["AccountingPeriodBegin"], out periodBegin) && long.TryParse(properties["AccountingPeriodEnd"], out periodEnd))
                period = new DatePeriod(new DateTime(periodBegin), new DateTime(periodEnd));

            var senderInn = properties["senderInn"];
            var senderKpp = properties["senderKpp"];

            var bossInn = properties["INN"];
            var bossKpp = properties["KPP"];
            var company = properties["PayerName"];
            // Without a KPP the company name is passed in both the name and the person-name
            // positions and KPP is null. With a KPP the person name is null.
            var payer = string.IsNullOrEmpty(bossKpp)
                ? new TaxPayer(company, bossInn, null, company)
                : new TaxPayer(company, bossInn, bossKpp, null);

            var inn = properties["IDPol"];
            // Passed in the position where the other getters pass the mriCodeProvidedByForm flag,
            // and the mri code argument is null.
            var isElectronical = classificationTrash.GetContentType(gfv) == Kontur.FormsClassification.ContentType.Xml;
            return new FnsDocument(
                null,
                properties["FormName"] ?? formName,
                shortFormName,
                knd,
                properties["IsCorrective"] == "true" ? "корректирующий" : "первичный",
                period,
                senderInn,
                senderKpp,
                payer,
                inn,
                isElectronical,
                null,
                properties["TypeInf"],
                inn,
                GetAdditionalProperties(gfv, properties),
                gfv);
        }

        private List<PropEntry> GetAdditionalProperties(int gfv, NameValueCollection properties)
        {
            var props = new List<PropEntry>();
            props.Add("Gfv", gfv.ToString());
            // The match ignores case, so keys like "inn" or "GFV" are excluded as well. Keys with
            // null values are skipped.
            foreach (var key in properties.AllKeys.Except(blackList, System.StringComparer.OrdinalIgnoreCase))
                props.AddIfNotNull(key, properties[key]);
            props.Add("IdFile", properties["ИдФайл"]);
            var code = properties["AccountingPeriodCode"];
            // Both "0" and a missing code map to "34".
            props.Add("ReportingPeriodCode", code != "0" && code != null ? code : "34");
            // A missing CorrectionNumber defaults to "0".
            props.Add("CorrectionNumber", properties["CorrectionNumber"] ?? "0");
            // Copied as given; a missing ContentType is stored as a null value.
            props.Add("ContentType", properties["ContentType"]);
            props.AddIfNotNull("FilenamePrefix", properties["FilenamePrefix"]);
            props.Add("Filename", properties["CorrectFileName"]);
            props.AddIfNotNull("ReportingYear", properties["AccountingYear"]);
            // FormWithRepresentative is added only when a non-empty RepresentativeName was passed
            // to Add.
            if (props.AddIfNotNullOrEmpty("RepresentativeName", properties["RepresentativeName"]))
                props.Add("FormWithRepresentative", "true");
            props.AddIfNotNull("BossName", properties["BossName"]);
            return props;
        }

        /// <summary>
        /// Holds both the input keys consumed above and the names of the normalised output entries
        /// (ContentType, Filename, ReportingYear and others). This stops raw values from preempting
        /// the normalised entries. Static and matched ignoring case.
        /// </summary>
        private static readonly string[] blackList = 
        {
            "additionalPropertiesNames",
            "PropertiesVersion",
            "FormName",
            "NaimUl",
            "ИдФайл",
            "IDDoc",
            "VidDoc",
            "IsCorrective",
            "AccountingPeriod",
            "AccountingYear",
            "AccountDescription",
            "AccountingPeriodBegin",
            "AccountingPeriodEnd",
            "AccountingPeriodCode",
            "ВерсПрог",
            "ВерсФорм",
            "IDPol",
            "INN",
            "KPP",
            "IdFile",
            "TypeInf",
            "senderInn",
            "senderKpp",
            "payerInn",
            "payerKpp",
            "CorrectionNumber",
            "ContentType",
            "FilenamePrefix",
            "Filename",
            "ReportingPeriodCode",
            "PeriodCode",
            "CorrectFileName",
            "RepresentativeName",
            "FormWithRepresentative",
            "ReportingYear",
            "BossName",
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
