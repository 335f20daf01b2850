/*
 * Builds display strings for the forms of a report circulation, either as a joined list of form
 * names or as a joined list of distinct short captions of bunch types. Inputs are either the
 * circulation's bunches or bunch types and descriptors the caller already has. Names are ordered
 * by the form-name comparer and captions by the bunch-type comparer, both from Sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public static class PfrReportDCFormKindDetector
    {
        [NotNull]
        public static string GetFormsShortName([NotNull] IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            return GetFormsCaption(dc, caption => caption.ShortName);
        }

        [NotNull]
        public static string GetFormName([NotNull] IPFRReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException("dc");
            // With exactly one bunch, its FormName is returned as is. With none, the join yields
            // an empty string. With several, null names are dropped and the rest are ordered by
            // bunch type with the form-name comparer.
            var bunches = dc.GetDocuments<IPFRBunchDocument>();
            if (bunches.Length == 1)
                return GetFormNameFor(bunches.FirstOrDefault());

            return GetSummaryName(bunches.OrderBy(bunch => bunch.PfrBunchType, formNamePfrBunchTypeComparer).Select(x => x.FormName).Where(x => x != null).ToList());
        }

        [NotNull]
        public static string GetFormsShortName([NotNull] IEnumerable<PfrBunchType> bunchTypes)
        {
            return GetFormsCaption(bunchTypes, caption => caption.ShortName);
        }

        [NotNull]
        public static string GetFormName([NotNull] List<IPfrBunchTypeDescriptor> bunchDescriptors)
        {
            if (bunchDescriptors == null)
                throw new ArgumentNullException("bunchDescriptors");
            // Applies the same rule as the document overload, here to descriptors.
            if (bunchDescriptors.Count() == 1)
                return GetFormNameFor(bunchDescriptors.FirstOrDefault());
            return GetSummaryName(bunchDescriptors.OrderBy(bunch => bunch.PfrBunchType, formNamePfrBunchTypeComparer).Select(x => x.FormName).Where(x => x != null).ToList());
        }

        private static string GetSummaryName(IEnumerable<string> formNames)
        {
            return string.Join(", ", formNames);
        }

        private static string GetFormsCaption([NotNull] IPFRReportDC dc, [NotNull] Func<PfrBunchTypeCaption, string> getCaptionProperty)
        {
            // The HashSet removes repeated bunch types before captions are looked up; the shared
            // overload also calls Distinct, so callers passing raw types get the same result.
            var distinctPfrTypes = new HashSet<PfrBunchType>(dc.GetBunches().Select(document => document.PfrBunchType));
            return GetFormsCaption(distinctPfrTypes, getCaptionProperty);
        }

        private static string GetFormsCaption([NotNull] IEnumerable<PfrBunchType> bunchTypes, [NotNull] Func<PfrBunchTypeCaption, string> getCaptionProperty)
        {
            // Types without a caption are skipped, and the final Distinct keeps a single copy when
            // two types map to the same caption text: types A, B, A whose captions are both X give
            // just X.
            var captions = bunchTypes
                .Distinct()
                .OrderBy(type => type, bunchTypeComparer)
                .Select(PfrBunchTypeCaption.Find)
                .Where(caption => caption != null)
                .Select(getCaptionProperty)
                .Distinct();
            return TextHelper.Join(", ", captions);
        }

        private static string GetFormNameFor(IPFRBunchDocument bunchDocument)
        {
            if (bunchDocument == null)
                throw new ArgumentNullException("bunchDocument");
            return bunchDocument.FormName;
        }

        private static string GetFormNameFor(IPfrBunchTypeDescriptor pfrBunchTypeDescriptor)
        {
            if (pfrBunchTypeDescriptor == null)
                throw new ArgumentNullException("pfrBunchTypeDescriptor");
            return pfrBunchTypeDescriptor.FormName;
        }

        private static readonly Sorting.PfrBunchTypeComparer bunchTypeComparer = new Sorting.PfrBunchTypeComparer();
        private static readonly IComparer<PfrBunchType> formNamePfrBunchTypeComparer = new Sorting.FormNamePfrBunchTypeComparer();
    }
}
