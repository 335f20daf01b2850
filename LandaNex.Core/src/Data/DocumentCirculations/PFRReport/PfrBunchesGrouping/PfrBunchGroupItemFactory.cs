/*
 * Turns a file into a group item. The descriptor factory reads the file, the form name picks a
 * group type, and the type, registration number and reporting period end together form the key
 * that decides which items are grouped together. Descriptors that come back as
 * InvalidPfrBunchDescriptor skip both steps and get type Invalid with the key "Invalid".
 */
using Kontur.FormsClassification;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesGrouping
{
    public class PfrBunchGroupItemFactory : IPfrBunchGroupItemFactory
    {
        public PfrBunchGroupItemFactory(IPfrBunchDescriptorFactory bunchDescriptorFactory)
        {
            this.bunchDescriptorFactory = bunchDescriptorFactory;
        }

        #region IPfrBunchGroupItemFactory

        public PfrBunchGroupItem Create(File file)
        {
            var bunchDescriptorWithFile = bunchDescriptorFactory.CreateSafely(file);

            var groupType = bunchDescriptorWithFile is InvalidPfrBunchDescriptor
                                ? PfrBunchGroupType.Invalid
                                : GetBunchGroupType(bunchDescriptorWithFile);

            var groupKey = groupType == PfrBunchGroupType.Invalid
                               ? PfrBunchGroupType.Invalid.ToString()
                               : GetBunchGroupKey(bunchDescriptorWithFile, groupType);

            return new PfrBunchGroupItem(bunchDescriptorWithFile, groupType, groupKey);
        }

        #endregion

        private static PfrBunchGroupType GetBunchGroupType(IPfrBunchDescriptorWithFile bunchDescriptorWithFile)
        {
            var formName = bunchDescriptorWithFile.PfrBunchDescriptor.FormName;

            // The tests run in this order, so a form name that fits more than one takes the first
            // group type that fits; every name starting with РСВ, whatever follows, lands in
            // MultiAdv6.
            if (PfrBunchHelper.IsAdv6Form(formName) || formName.StartsWith("СЗВ-6") || formName.StartsWith("РСВ"))
                return PfrBunchGroupType.MultiAdv6;

            if (PfrBunchHelper.IsAdv11Form(formName) || formName.StartsWith("СЗВ-4"))
                return PfrBunchGroupType.MultiAdv11;

            if (PfrBunchHelper.IsAdv10Form(formName) || formName.StartsWith("СЗВ-3"))
                return PfrBunchGroupType.MultiAdv10;

            // Any form that none of the tests recognise forms a group of its own.
            return PfrBunchGroupType.SingleBunch;
        }

        private static string GetBunchGroupKey(IPfrBunchDescriptorWithFile bunchDescriptorWithFile, PfrBunchGroupType bunchGroupType)
        {
            var descriptor = bunchDescriptorWithFile.PfrBunchDescriptor;
            // Multi groups key on the type name instead of the form name, so different forms of
            // one family share a key. Example: MultiAdv11 with registration number R and a period
            // ending 31 March 2014 gives MultiAdv11-R-31.03.2014; a null period leaves a trailing
            // dash.
            var formName = (bunchGroupType == PfrBunchGroupType.SingleBunch) ? descriptor.FormName : bunchGroupType.ToString();
            return formName
                + '-' + descriptor.PfrRegistrationNumber
                + '-' + (descriptor.ReportingPeriod == null ? string.Empty : descriptor.ReportingPeriod.End.ToString("dd.MM.yyyy"));
        }

        private readonly IPfrBunchDescriptorFactory bunchDescriptorFactory;
    }
}
