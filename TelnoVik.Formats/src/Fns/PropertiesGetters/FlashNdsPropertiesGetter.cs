/*
 * Adds the names of seven attachment files to the property list built by the F5 getter. Each name
 * is read from an "Attachments/…" key of the incoming collection and stored under an
 * NdsAttachmentFilenameKey. The same seven source keys make up the specific black list, so the
 * table of keys here must stay in step with the reads in GetAdditionalProperties.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.Formats.Fns.Tools;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class FlashNdsPropertiesGetter : FlashF5PropertiesGetter
    {
        protected override string[] BlackListSpecific() => blackList2;

        protected override List<PropEntry> GetAdditionalProperties(int gfv, System.Collections.Specialized.NameValueCollection properties)
        {
            // ToList copies the base entries into a new list, so the appends below go onto that
            // copy.
            var result = base.GetAdditionalProperties(gfv, properties)
                .ToList();
            // The NameValueCollection indexer returns null for a key that is absent, and joins
            // several values under one key with commas.
            result.AddIfNotNull(NdsAttachmentFilenameKey.PurchaseBook, properties["Attachments/НаимКнПок"]);
            result.AddIfNotNull(NdsAttachmentFilenameKey.AdditionalPurchaseBook, properties["Attachments/НаимКнПокДЛ"]);
            result.AddIfNotNull(NdsAttachmentFilenameKey.SalesBook, properties["Attachments/НаимКнПрод"]);
            result.AddIfNotNull(NdsAttachmentFilenameKey.AdditionalSalesBook, properties["Attachments/НаимКнПродДЛ"]);
            result.AddIfNotNull(NdsAttachmentFilenameKey.InvoiceLog, properties["Attachments/НаимЖУчВыстСчФ"]);
            result.AddIfNotNull(NdsAttachmentFilenameKey.ReceivedInvoiceLog, properties["Attachments/НаимЖУчПолучСчФ"]);
            result.AddIfNotNull(NdsAttachmentFilenameKey.PersonIssuedInvoice, properties["Attachments/НаимВыстСчФ_173.5"]);
            return result;
        }

        /// <summary>
        /// Holds exactly the seven keys read in GetAdditionalProperties; a key added there should
        /// be added here too.
        /// </summary>
        private readonly string[] blackList2 = new[]
                                                  {
                                                      "Attachments/НаимКнПок", "Attachments/НаимКнПокДЛ",
                                                      "Attachments/НаимКнПрод", "Attachments/НаимКнПродДЛ",
                                                      "Attachments/НаимЖУчВыстСчФ", "Attachments/НаимЖУчПолучСчФ",
                                                      "Attachments/НаимВыстСчФ_173.5"
                                                  };
    }
}
