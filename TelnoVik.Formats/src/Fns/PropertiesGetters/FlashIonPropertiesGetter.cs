/*
 * Builds an IonDocument from a flat property set. GetDocument computes the period (the full
 * DateTime range when missing), the mri code and two sender descriptions. Both senders are named
 * from SenderName: the first uses senderInn and senderKpp, the second SenderInnInside and
 * SenderKppInside. The payer and the extra properties come from the virtual GetTaxPayer and
 * GetAdditionalProperties. Everything goes, together with the injected IClassificationTrash, to
 * the IonDocument constructor.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    using Kontur.FormsClassification.Trash;

    using TelnoVik.Formats.Ion;

    // ИОН
    public class FlashIonPropertiesGetter
    {
        /// <summary>
        /// Used here only to pass on to each IonDocument created.
        /// </summary>
        private readonly IClassificationTrash classificationTrash;

        public FlashIonPropertiesGetter(IClassificationTrash classificationTrash)
        {
            this.classificationTrash = classificationTrash;
        }

        /// <summary>
        /// Unlike the other getters, no form name, KND or correction text is taken from the
        /// arguments or properties here.
        /// </summary>
        public IFnsDocument GetDocument(int gfv, NameValueCollection properties)
        {
            DatePeriod period;
            long periodBegin, periodEnd;
            // Both bounds must parse as long DateTime ticks; otherwise the widest range is used.
            if (long.TryParse(properties["AccountingPeriodBegin"], out periodBegin) && long.TryParse(properties["AccountingPeriodEnd"], out periodEnd))
                period = new DatePeriod(new DateTime(periodBegin), new DateTime(periodEnd));
            else
                period = new DatePeriod(DateTime.MinValue, DateTime.MaxValue);

            var inn = properties["idPolFromIdFile"];
            var mriCode = properties["MriCode"];
            // Only an explicitly empty MriCode is replaced by the recipient INN; a missing one
            // stays null.
            if (inn != null && mriCode == string.Empty)
                mriCode = inn;

            var senderInn6 = properties["senderInn"];
            // Only the first sender gets an empty-string KPP fallback. SenderKppInside may stay
            // null.
            var senderKpp6 = properties["senderKpp"] ?? "";

            var senderInfo6 = new TaxPayer(properties["SenderName"], senderInn6, senderKpp6, null);
            var senderInfo7 = new TaxPayer(properties["SenderName"], properties["SenderInnInside"], properties["SenderKppInside"], null);

            var payer = GetTaxPayer(properties);
            var additionalProperties = GetAdditionalProperties(gfv, properties);

            return new IonDocument(classificationTrash, period, inn, mriCode, payer, senderInfo6, senderInfo7, additionalProperties, gfv, null);
        }

        protected virtual TaxPayer GetTaxPayer(NameValueCollection nvc)
        {
            var fioNP = nvc["fioNP"];
            var payerName = nvc["PayerName"];
            var bossInn = nvc["INN"];
            var bossKpp = nvc["KPP"];
            // The name falls back to fioNP, which is also passed as the person name.
            return new TaxPayer(payerName ?? fioNP, bossInn, bossKpp, fioNP);
        }

        protected virtual List<PropEntry> GetAdditionalProperties(int gfv, NameValueCollection properties)
        {
            var props = new List<PropEntry>();
            props.Add("Gfv", gfv.ToString());
            // The default comparer is case-sensitive, so "SenderName" is not excluded by
            // "senderName" and is copied too. Keys with null values are skipped.
            foreach (var key in properties.AllKeys.Except(blackList))
                props.AddIfNotNull(key, properties[key]);
            var code = properties["AccountingPeriodCode"];
            // "0" and a missing code map to "99" here, not "34".
            props.Add("ReportingPeriodCode", code != "0" && code != null ? code : "99");
            props.AddIfNotNull("ReportingYear", properties["AccountingYear"]);
            props.AddIfNotNull("FilenamePrefix", properties["IdFilePrefix"]);
            props.Add("ContentType", "xml");
            // A missing ИдФайл gives just ".xml".
            props.Add("Filename", properties["ИдФайл"] + ".xml");
            props.AddIfNotNull("FioPodp", properties["fioPodp"]);
            // Plain Add, so a missing prPodp is stored as a null value instead of being skipped.
            props.Add("ПрПодп", properties["prPodp"]);
            props.Add("IdFile", properties["ИдФайл"]);
            props.AddIfNotNull("BossName", properties["BossName"]);
            props.AddIfNotNullOrEmpty("NaimOrgUpPred", properties["naimOrgUpPred"]);
            // docId is emitted under the name FileId.
            props.AddIfNotNull("FileId", properties["docId"]);
            return props;
        }

        /// <summary>
        /// Input keys read directly above, matched case-sensitively.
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
            "mriCodeProvidedByForm",
            "MriCode",
            "TypeInf",
            "ПоМесту",
            "КодНО",
            "ВерсПрог",
            "prPodp",
            "OKPO",
            "VidDoc",
            "AccountDescription",
            "senderName",
            "OriginalIdFile",
            "IDPol",
            "ИдФайл",
            "paymentOrderJson",
            "PropertiesVersion",
            "BossName",
            "КодЗапр",
            "docId",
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
