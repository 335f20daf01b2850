/*
 * Builds a typed document from property entries and a form id (gfv), choosing the builder through
 * classification checks on the current snapshot. The checks run in a fixed order: stat, FSS, FNS,
 * then SFR. The first builder that returns non-null wins, and null means no family claimed the
 * gfv. Each family method reads classificationProvider.Snapshot on its own call.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

using Kontur.FormsClassification;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Trash;

using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fns.PropertiesGetters;
using TelnoVik.Formats.Fss;
using TelnoVik.Formats.Sfr;
using TelnoVik.Formats.Stat;

namespace TelnoVik.Formats
{
    public class DocumentProvider : IDocumentProvider
    {
        private readonly IClassificationProvider classificationProvider;

        public DocumentProvider(IClassificationProvider classificationProvider)
        {
            this.classificationProvider = classificationProvider;
        }

        /// <summary>
        /// The form may be null, and then the names and the "КНД" value passed to builders are null
        /// too.
        /// </summary>
        public IDocument TryGetDocument(IEnumerable<PropEntry> properties, int gfv, Form form)
        {
            var nameValueCollection = properties.ToNameValueCollection();
            return TryGetStatDocument(gfv, form?.Name, form?.ShortName, nameValueCollection)
                   ?? TryGetFssDocument(gfv, form?.Name, form?.ShortName, nameValueCollection)
                   ?? TryGetFnsDocument(gfv, form?.Name, form?.ShortName, form?.Properties["КНД"], nameValueCollection) as IDocument
                   ?? TryGetSfrDocument(gfv, nameValueCollection);
        }

        public StatDocument TryGetStatDocument(int gfv, string formName, string shortFormName, NameValueCollection properties)
        {
            var classificationTrash = classificationProvider.Snapshot.ClassificationTrash;
            if (!classificationTrash.IsStatForm(gfv))
                return null;

            // Among stat forms, the ones the trash marks as actual accounting ones use a separate
            // getter.
            return classificationTrash.IsBuhStatActualForm(gfv)
                       ? FlashBuhStatPropertiesGetter.GetDocument(gfv, formName, shortFormName, properties)
                       : FlashStatPropertiesGetter.GetDocument(gfv, formName, shortFormName, properties);
        }

        public FssDocument TryGetFssDocument(int gfv, string formName, string shortFormName, NameValueCollection properties)
        {
            var classificationTrash = classificationProvider.Snapshot.ClassificationTrash;
            if (!classificationTrash.IsFssForm(gfv))
                return null;

            return FlashFssPropertiesGetter.GetDocument(gfv, formName, shortFormName, properties);
        }

        /// <summary>
        /// Branch order matters because one gfv may satisfy several checks. A Format4 2-NDFL form
        /// skips the first branch and reaches the 2-NDFL getter unless the warrant check claims it
        /// first. Format5 is split further by IsNds504. Returns null when no check matches.
        /// </summary>
        public IFnsDocument TryGetFnsDocument(int gfv, string formName, string shortFormName, string knd, NameValueCollection properties)
        {
            var classificationTrash = classificationProvider.Snapshot.ClassificationTrash;
            if (classificationTrash.IsFormat4(gfv) && !classificationTrash.Is2Ndfl(gfv))
                return FlashF4PropertiesGetter.GetDocument(gfv, formName, shortFormName, knd, properties);
            if (classificationTrash.IsSomeWarrant(gfv))
                return new FlashWarrantPropertiesGetter().GetDocument(gfv, formName, shortFormName, knd, properties);
            if (classificationTrash.Is2Ndfl(gfv))
                return new Flash2NdflPropertiesGetter().GetDocument(gfv, formName, shortFormName, knd, properties);
            if (classificationTrash.IsNds2015Attachment(gfv))
                return new FlashAttachmentsNdsPropertiesGetter().GetDocument(gfv, formName, shortFormName, knd, properties);
            if (classificationTrash.IsFormat5(gfv))
                return IsNds504(gfv)
                           ? new FlashNdsPropertiesGetter().GetDocument(gfv, formName, shortFormName, knd, properties)
                           : new FlashF5PropertiesGetter().GetDocument(gfv, formName, shortFormName, knd, properties);
            if (classificationTrash.IsIonForm(gfv))
                return new FlashIonPropertiesGetter(classificationTrash).GetDocument(gfv, properties);
            if (classificationTrash.IsFormat3(gfv))
                return new FlashF3PropertiesGetter(classificationTrash).GetDocument(gfv, formName, shortFormName, knd, properties);

            return null;
        }

        private IDocument TryGetSfrDocument(int gfv, NameValueCollection properties)
        {
            if (!classificationProvider.Snapshot.ClassificationTrash.IsSfrForm(gfv))
                return null;

            // The SFR document gets a leading "Gfv" entry, then one entry per key. For a key with
            // several values the NameValueCollection indexer returns them comma-joined.
            var propEntries = new List<PropEntry> {new PropEntry("Gfv", gfv.ToString())};
            propEntries.AddRange(properties.AllKeys.Select(x => new PropEntry(x, properties[x])));
            return new SfrDocument(gfv, propEntries);
        }

        /// <summary>
        /// True for group 1, format 10, variant 12 or higher. Example: variant 11 of that group and
        /// format falls back to the generic Format5 getter.
        /// </summary>
        private static bool IsNds504(int gfv)
        {
            return IdHelperCore.GetGroupId(gfv) == 1
                   && IdHelperCore.GetFormatId(gfv) == 10
                   && IdHelperCore.GetVariantId(gfv) >= 12;
        }
    }
}
