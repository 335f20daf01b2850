/*
 * Builds an FnsDocument for F4-format form data in one static method. It derives the period, the
 * mri code, the sender and the payer from fixed keys. It builds the extra properties inline: Gfv
 * first, then the non-blacklisted raw keys matched ignoring case, then the normalised entries.
 * Because Add keeps earlier non-empty values, that order decides which value survives for a shared
 * name.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;

    public class FlashF4PropertiesGetter
    {
        /// <summary>
        /// The period is null unless both bounds parse as long DateTime ticks. The recipient INN
        /// comes from idPolFromIdFile.
        /// </summary>
        public static FnsDocument GetDocument(int gfv, string formName, string shortFormName, string knd, NameValueCollection properties)
        {
            DatePeriod period = null;
            long periodBegin, periodEnd;
            if (long.TryParse(properties["AccountingPeriodBegin"], out periodBegin) && long.TryParse(properties["AccountingPeriodEnd"], out periodEnd))
                period = new DatePeriod(new DateTime(periodBegin), new DateTime(periodEnd));
            var inn = properties["idPolFromIdFile"];
            var mriCode = properties["MriCode"];
            // Only an explicitly empty MriCode is replaced by the recipient INN; a missing one
            // stays null.
            if (inn != null && mriCode == string.Empty)
                mriCode = inn;

            var senderKpp = properties["senderKpp"];
            var senderInn = properties["senderInn"];
            // A missing KPP becomes empty only when an INN is present. With both missing, the KPP
            // stays null.
            if (senderKpp == null && senderInn != null)
                senderKpp = string.Empty;

            // The name falls back to fioFl, which is also passed as the person name.
            var payerName = properties["PayerName"] ?? properties["fioFl"];
            var payerInn = properties["INN"];
            var payerKpp = properties["KPP"];
            var payerFio = properties["fioFl"];
            var payer = new TaxPayer(payerName, payerInn, payerKpp, payerFio);

            var fileProperties = new List<PropEntry>();
            fileProperties.Add("Gfv", gfv.ToString());
            // Keys with null values are skipped.
            foreach (var key in properties.AllKeys.Except(blackList, System.StringComparer.OrdinalIgnoreCase))
                fileProperties.AddIfNotNull(key, properties[key]);


            // Reads PeriodCode here, not AccountingPeriodCode. Both "0" and a missing code map to
            // "34".
            var code = properties["PeriodCode"];
            fileProperties.Add("ReportingPeriodCode", code != "0" && code != null ? code : "34");
            fileProperties.AddIfNotNull("ReportingYear", properties["AccountingYear"]);
            fileProperties.Add("CorrectionNumber", properties["CorrectionNumber"] ?? "0");
            fileProperties.AddIfNotNull("FilenamePrefix", properties["IdFilePrefix"]);
            fileProperties.Add("ContentType", "xml");
            fileProperties.Add("Filename", properties["CorrectFileName"]);

            // ?? only falls back on null. An empty fioPred therefore yields "", so no
            // representative is recorded even if naimOrgUpPred is set.
            var representativeName = properties["fioPred"] ?? properties["naimOrgUpPred"];
            if (fileProperties.AddIfNotNullOrEmpty("RepresentativeName", representativeName))
                fileProperties.Add("FormWithRepresentative", "true");
            fileProperties.AddIfNotNull("BossName", properties["BossName"]);
            // Added even when empty, because only null is skipped.
            fileProperties.AddIfNotNull("NaimOrgUpPred", properties["naimOrgUpPred"]);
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
                properties["mriCodeProvidedByForm"] == "true",
                mriCode,
                properties["TypeInf"],
                properties["КодНО"],
                fileProperties,
                gfv);
        }

        /// <summary>
        /// Input keys read directly above plus output names such as RepresentativeName and
        /// FormWithRepresentative, so raw values cannot preempt the normalised entries. Matched
        /// ignoring case.
        /// </summary>
        private static readonly string[] blackList = 
        {
            "additionalPropertiesNames",
            "FormName",
            "AccountingPeriodBegin",
            "AccountingPeriodEnd",
            "PayerName",
            "fioFl",
            "INN",
            "KPP",
            "КНД",
            "IsCorrective",
            "senderInn",
            "senderKpp",
            "idPolFromIdFile",
            "mriCodeProvidedByForm",
            "MriCode",
            "TypeInf",
            "AccountingPeriodCode",
            "AccountingYear",
            "CorrectionNumber",
            "CorrectFileName",
            "IdFilePrefix",
            "naimOrgUpPred",
            "NaimOrgUpPred",
            "fioPred",
            "BossName",
            "AccountDescription",
            "AccountingPeriod",
            "IDPol",
            "PropertiesVersion",
            "PeriodCode",
            "VidDoc",
            "FormWithRepresentative",
            "RepresentativeName",
            "fioRuk",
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
