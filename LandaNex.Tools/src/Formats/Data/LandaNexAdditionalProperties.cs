/*
 * Wraps an array of string key/value pairs and exposes named properties, each of which looks up
 * one fixed key through Find and returns the value or null. These lookups are exact and
 * case-sensitive, and they take the first matching pair. SubmissionSpecificFilenameAttachments
 * works differently: it filters every Filename-prefixed key through the IgnoreCase helpers.
 * Nothing is parsed, so numbers, dates and flags come back as raw strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    public class LandaNexAdditionalProperties
    {
        /// <summary>
        /// Stored as passed in, not copied, so changes the caller makes to the array are seen by
        /// later lookups.
        /// </summary>
        private readonly KeyValuePair<string, string>[] properties;

        /// <summary>
        /// A null array throws; an empty array is allowed and makes every property return null.
        /// </summary>
        public LandaNexAdditionalProperties(KeyValuePair<string, string>[] properties)
        {
            this.properties = properties ?? throw new ArgumentNullException("properties");
        }

        /// <summary>
        /// Property names and keys often differ, so when an incoming key changes, edit the string
        /// literal, not the property name; an absent key yields null.
        /// </summary>
        public string Filename { get { return Find("Filename"); } }
        public string Gfv { get { return Find("Gfv"); } }
        /// <summary>
        /// Пояснительная записка (ПЗ)
        /// </summary>
        public string ExplanatoryNote { get { return Find("FilenamePZ"); } }
        /// <summary>
        /// Заключение о достоверности (АЗ)
        /// </summary>
        public string AuditReport { get { return Find("FilenameAZ"); } }
        /// <summary>
        /// Заключение о достоверности (ЗШП)
        /// </summary>
        public string AuditingUnionsStatement { get { return Find("FilenameZSHP"); } }
        /// <summary>
        /// Пояснения к бухгалтерскому балансу и отчету о финансовых результатах
        /// </summary>
        public string Annotation { get { return Find("FilenameAnnotation"); } }
        /// <summary>
        /// Отчет об изменении капитала
        /// </summary>
        public string EquityChange { get { return Find("FilenameEquityChange"); } }
        /// <summary>
        /// Отчет о движении ценностей
        /// </summary>
        public string CashFlow { get { return Find("FilenameCashFlow"); } }
        /// <summary>
        /// Документ, порверждающий возврат
        /// </summary>
        public string Clarification { get { return Find("FilenameClarification"); } }

        public string MeansForActivities { get { return Find("FilenameMeansForActivities"); } }

        /// <summary>
        /// These seven book and invoice-log keys all start with Filename, so their values also
        /// appear in SubmissionSpecificFilenameAttachments.
        /// </summary>
        public string PurchaseBook { get { return Find("FilenameKnigaPokup"); } }
        public string AdditionalPurchaseBook { get { return Find("FilenameKnigaPokupDL"); } }
        public string SalesBook { get { return Find("FilenameKnigaProd"); } }
        public string AdditionalSalesBook { get { return Find("FilenameKnigaProdDL"); } }
        public string InvoiceLog { get { return Find("FilenameSvedVistSF"); } }
        public string ReceivedInvoiceLog { get { return Find("FilenameSvedPolSF"); } }
        public string PersonIssuedInvoice { get { return Find("FilenameSvedSF173_5"); } }

        /// <summary>
        /// Returned as a raw string, so a caller needing a number must parse it and handle null.
        /// </summary>
        public string CorrectionNumber { get { return Find("CorrectionNumber"); } }

        public string ReportingPeriodCode { get { return Find("ReportingPeriodCode"); } }

        public string NoticeNumber { get { return Find("NumUved"); } }

        public string NoticeDate { get { return Find("DateUved"); } }

        public string FormName { get { return Find("FormName"); } }

        /// <summary>
        /// The keys from here on start with a lowercase letter; since Find compares with ==, an
        /// input key spelled "GoodsName" would not match.
        /// </summary>
        public string GoodsName { get { return Find("goodsName"); } }

        public string Tnved { get { return Find("tnved"); } }

        public string Okpd { get { return Find("okpd"); } }

        public string GoodsQuantity { get { return Find("goodsQuantity"); } }

        public string GoodsUnit { get { return Find("goodsUnit"); } }

        public string GoodsPriceNoNds { get { return Find("goodsPriceNoNds"); } }

        public string NotificationRnpt { get { return Find("notificRnpt"); } }

        public string DocumentInfo { get { return Find("documentInfo"); } }

        public string Seller { get { return Find("seller"); } }
        
        /// <summary>
        /// Поле предназначено для хранения наименования электронного образа (сканера) документа, 
        /// предоставленного организацией в срок, исключительно для документов бухгалтерской (финансовой) отчетности
        /// </summary>
        public string FilenameAttachments { get { return Find("FilenameAttachments"); } }

        public string AgreementType { get { return Find("prDoc"); } }
        public string PrPredSved { get { return Find("prPredSved"); } }

        public string YearBegin { get { return Find("YearBegin"); } }
        public string YearEnd { get { return Find("YearEnd"); } }
        /// <summary>
        /// Returned unparsed, so their format is whatever the source wrote, and callers must
        /// convert them themselves.
        /// </summary>
        public string StartDate { get { return Find("DateBeginConsent"); } }
        public string EndDate { get { return Find("DateEndConsent"); } }

        public string SetInform { get { return Find("SetInform"); } }

        public string NameOrgSvUl { get { return Find("NameOrgSvUl"); } }

        public string InnSvUl { get { return Find("InnSvUl"); } }

        public string INN { get { return Find("INN"); } }

        /// <summary>
        /// Keeps every pair whose key begins with Filename, except the main Filename,
        /// FilenamePrefix and FilenameAttachments keys, and yields the values in array order. For
        /// example, with the keys Filename, FilenamePZ, FilenameKnigaPokup and FilenamePrefix it
        /// yields the FilenamePZ and FilenameKnigaPokup values. The query is lazy and re-runs on
        /// each enumeration, and values under duplicate keys are all returned.
        /// </summary>
        public IEnumerable<string> SubmissionSpecificFilenameAttachments =>
            properties
                .Where(x => x.Key.StartsWithIgnoreCase("Filename"))
                .Where(x => !x.Key.EqualsIgnoreCase("Filename"))
                .Where(x => !x.Key.EqualsIgnoreCase("FilenamePrefix"))
                .Where(x => !x.Key.EqualsIgnoreCase("FilenameAttachments"))
                .Select(x => x.Value);

        /// <summary>
        /// Форма № КНД 1118041, 1118042
        /// </summary>
        public string IdFileKey { get { return Find("IdFile"); } }

        /// <summary>
        /// Форма № КНД 1118051
        /// </summary>
        public string AccountDescription { get { return Find("AccountDescription"); } }

        /// <summary>
        /// From here to PersonMiddleName the keys match the property names exactly, except that
        /// RsvIsZeroBalance reads IsZeroBalance and returns its text, not a bool.
        /// </summary>
        public string Rsv1CorrectionType { get { return Find("Rsv1CorrectionType"); } }

        public string StartBunchesNames { get { return Find("StartBunchesNames"); } }

        public string CorrectionBunchesNames { get { return Find("CorrectionBunchesNames"); } }

        public string SZVBunchesNumber { get { return Find("SZVBunchesNumber"); } }

        public string StartSZVBunchesNumber { get { return Find("StartSZVBunchesNumber"); } }

        public string CorrectionSZVBunchesNumber { get { return Find("CorrectionSZVBunchesNumber"); } }

        public string RsvIsZeroBalance { get { return Find("IsZeroBalance"); } }

        public string PolicyNumber { get { return Find("PolicyNumber"); } }

        public string PersonFirstName { get { return Find("PersonFirstName"); } }
     
        public string PersonSecondName { get { return Find("PersonSecondName"); } }
       
        public string PersonMiddleName { get { return Find("PersonMiddleName"); } }

        public string PersonInn { get { return Find("employeeInn"); } }
        
        /// <summary>
        /// A linear scan using ordinal, case-sensitive string equality; with duplicate keys the
        /// earliest pair wins.
        /// </summary>
        private string Find([NotNull] string key)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            foreach (var kvp in properties)
                if (key == kvp.Key)
                    return kvp.Value;
            // An absent key returns null, which looks the same as a key present with a null value.
            return null;
        }
    }
}
