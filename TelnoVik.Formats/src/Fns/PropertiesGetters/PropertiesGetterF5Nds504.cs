/*
 * Adds the filenames of up to seven attachments to the F5 property set. GetAdditionalProperties
 * takes the base set and appends what GetAttachmentFilenameEntries yields, which pairs each Nds504
 * path with its NdsAttachmentFilenameKey and drops paths that read as null. Only a stream
 * constructor exists, so these instances always go through the base XML parse step.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterF5Nds504 : PropertiesGetterF5
    {
        public PropertiesGetterF5Nds504(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr) 
            : base(classificationProvider, content, gfv, pr)
        {
        }
        
        protected override HashSet<PropEntry> GetAdditionalProperties()
        {
            var propEntries = base.GetAdditionalProperties();
            foreach (var entry in GetAttachmentFilenameEntries())
            {
                propEntries.Add(entry);
            }
            return propEntries;
        }

        /// <summary>
        /// All seven paths are read when the list is built. The Where is lazy and is evaluated
        /// once, by the foreach in GetAdditionalProperties.
        /// </summary>
        private IEnumerable<PropEntry> GetAttachmentFilenameEntries()
        {
            var attachmentFilenameEntries = new List<PropEntry>
            {
                FindAttachmentFilenameEntry(Paths.Nds504.PurchaseBookPath, NdsAttachmentFilenameKey.PurchaseBook),
                FindAttachmentFilenameEntry(Paths.Nds504.AdditionalPurchaseBookPath, NdsAttachmentFilenameKey.AdditionalPurchaseBook),
                FindAttachmentFilenameEntry(Paths.Nds504.SalesBookPath, NdsAttachmentFilenameKey.SalesBook),
                FindAttachmentFilenameEntry(Paths.Nds504.AdditionalSalesBookPath, NdsAttachmentFilenameKey.AdditionalSalesBook),
                FindAttachmentFilenameEntry(Paths.Nds504.InvoiceLogPath, NdsAttachmentFilenameKey.InvoiceLog),
                FindAttachmentFilenameEntry(Paths.Nds504.ReceivedInvoiceLogPath, NdsAttachmentFilenameKey.ReceivedInvoiceLog),
                FindAttachmentFilenameEntry(Paths.Nds504.PersonIssuedInvoicePath, NdsAttachmentFilenameKey.PersonIssuedInvoice)
            };
            return attachmentFilenameEntries.Where(entry => entry != null);
        }

        /// <summary>
        /// Returns null for a missing path. An empty string is still non-null and so produces an
        /// entry.
        /// </summary>
        private PropEntry FindAttachmentFilenameEntry(string path, string key)
        {
            var name = reader.Read(path);
            if (name != null)
                return new PropEntry(key, name);
            return null;
        }
    }
}
