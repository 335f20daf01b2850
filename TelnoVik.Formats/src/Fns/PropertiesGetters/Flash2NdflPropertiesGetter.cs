/*
 * Builds an FnsDocument for 2-NDFL form data from a flat name/value property set. GetDocument
 * reads the period, the payer, the recipient INN and the inspection code from fixed keys. It then
 * calls the overridable GetAdditionalProperties, which first copies every key not in blackList and
 * then adds normalised entries such as Gfv, ReportingPeriodCode, Filename and FileCreationDate.
 * The raw copies go in first and Add does not replace a non-empty value, so a copied key with the
 * same name as a normalised entry keeps its raw value.
 */
namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;

    using Kontur.FormsClassification.Tools;

    using TelnoVik.Formats.Ion;

    public class Flash2NdflPropertiesGetter
    {
        /// <summary>
        /// Returns an FnsDocument with no id and the FormName property preferred over the formName
        /// argument. The recipient INN comes from idPolFromIdFile, and senderKpp falls back to an
        /// empty string.
        /// </summary>
        public IFnsDocument GetDocument(int gfv, string formName, string shortFormName, string knd, NameValueCollection properties)
        {
            DatePeriod period = null;
            long periodBegin, periodEnd;
            // The period is set only when both bounds parse as long, and they are read as DateTime
            // ticks; otherwise it stays null.
            if (long.TryParse(properties["AccountingPeriodBegin"], out periodBegin) && long.TryParse(properties["AccountingPeriodEnd"], out periodEnd))
                period = new DatePeriod(new DateTime(periodBegin), new DateTime(periodEnd));
            var fioNP = properties["fioNP"];
            var payerName = properties["PayerName"];
            var bossInn = properties["INN"];
            var bossKpp = properties["KPP"];
            var inn = properties["idPolFromIdFile"];
            var mriCode = properties["MriCode"];
            // Only an explicitly empty MriCode is replaced by the recipient INN; a missing MriCode
            // stays null.
            if (inn != null && mriCode == string.Empty)
                mriCode = inn;
            // The payer name falls back to fioNP when PayerName is missing, and fioNP is also
            // passed as the person-name argument.
            var payer = new TaxPayer(payerName ?? fioNP, bossInn, bossKpp, fioNP);
            var additionalProperties = GetAdditionalProperties(gfv, properties);


            // The correction text is only produced when the variant id of gfv is 6 or more. In
            // that case a missing IsCorrective counts as "false" and gives "первичный", and any
            // other value ("true", but also "False") gives "корректирующий". Below variant 6 it is
            // null.
            return new FnsDocument(null,
                                   properties["FormName"] ?? formName,
                                   shortFormName, knd,
                                   IdHelperCore.GetVariantId(gfv) >= 6
                                       ? (properties["IsCorrective"] ?? "false") == "false" ? "первичный" : "корректирующий"
                                       : null,
                                    period,properties["senderInn"], properties["senderKpp"] ?? "",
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
        /// Overridable so subclasses can change the extra properties handed to the document.
        /// </summary>
        protected virtual List<PropEntry> GetAdditionalProperties(int gfv, NameValueCollection properties)
        {
            var props = new List<PropEntry>();
            // Except uses the default case-sensitive comparer here, so keys that differ from a
            // blacklist entry only in case (such as "Gfv" against "gfv") are still copied.
            // AddRange bypasses Add's key check; NameValueCollection returns comma-joined values
            // for repeated keys.
            props.AddRange(properties.AllKeys.Except(blackList).Select(x => new PropEntry(x, properties[x])));

            props.Add("Gfv", gfv.ToString());

            var code = properties["AccountingPeriodCode"];
            // "0" maps to "34". A missing code is not "0", so it is stored as a null value.
            props.Add("ReportingPeriodCode", code != "0" ? code : "34");

            props.AddIfNotNull("ReportingYear", properties["AccountingYear"]);
            props.AddIfNotNull("FilenamePrefix", properties["IdFilePrefix"]);
            props.Add("ContentType", "xml");
            // When ИдФайл is missing, concatenating null gives just ".xml".
            props.Add("Filename", properties["ИдФайл"] + ".xml");
            props.AddIfNotNullOrEmpty("FioPodp", properties["fioPodp"]);
            props.AddIfNotNull("ПрПодп", properties["prPodp"]);
            props.Add("IdFile", properties["ИдФайл"]);
            // An empty BossName is turned into null so AddIfNotNull skips it, the same as the
            // empty check in AddIfNotNullOrEmpty.
            props.AddIfNotNull("BossName", properties["BossName"] == string.Empty ? null : properties["BossName"]);
            props.AddIfNotNullOrEmpty("NaimOrgUpPred", properties["naimOrgUpPred"]);
            props.AddIfNotNull("DocId", properties["docId"]);
            props.Add("Is2ndfl", "true");
            // Stored as yyyy-MM-dd when the input parses in Russian culture, otherwise as given.
            props.Add("FileCreationDate", FormatDate(properties["fileCreationDate"]));

            return props;
        }

        /// <summary>
        /// Turns Russian-culture date text such as dd.MM.yyyy into yyyy-MM-dd. Null, empty or
        /// unparsable input is returned unchanged.
        /// </summary>
        private static string FormatDate(string date)
        {
            if (string.IsNullOrEmpty(date))
                return date;
            DateTime value;
            if (!DateTime.TryParse(date, new CultureInfo("ru-RU"), DateTimeStyles.None, out value))
                return date;
            return value.ToString("yyyy-MM-dd");
        }


        /// <summary>
        /// Keys that GetDocument reads directly or that are re-emitted under other names. They are
        /// kept out of the raw copy so they do not appear twice or preempt the normalised entries.
        /// </summary>
        private readonly string[] blackList = new[]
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
                "docId",
                "fileCreationDate",
                "FileCreationDate",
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
