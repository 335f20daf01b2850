/*
 * Builds the integration view of a tax report circulation. It reads the main and territorial
 * inspections and converts the circulation's UI status into an integration status string. It also
 * turns every document into a descriptor through the shared FnsDocumentDescriptorFactory. All of
 * this is computed once in the constructor, so the descriptor is a snapshot and does not follow
 * later changes to the circulation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns
{
    internal class FnsReportDCDescriptor : DCDescriptor, IFnsReportDCDescriptor
    {
        /// <summary>
        /// One factory instance is shared by all descriptors; the factory shown keeps no fields, so
        /// sharing it carries no per-call state.
        /// </summary>
        private static readonly IDocumentDescriptorFactory documentDescriptorFactory = new FnsDocumentDescriptorFactory();

        private FnsReportDCDescriptor([NotNull] IFnsReportDC source, [CanBeNull] IOrganizationDescriptor organization)
            : base(source, organization)
        {
            // The base constructor has already received source by the time this check runs.
            if(source == null)
                throw new ArgumentNullException("source");
            Inspection = InspectionDescriptor.Create(source.Inspection);
            TerritorialInspection = InspectionDescriptor.Create(source.TerritorialInspection);
            // The status is fixed at construction from UIStatus; an unrecognised status surfaces
            // as whatever the converter does for it.
            status = new FnsReportDCStatusConverter().ConvertForIntegration(source.UIStatus);
            // Documents for which the factory returns null are dropped, so the stored list holds
            // only non-null descriptors, in the circulation's document order.
            documentDescriptors = source.GetDocuments()
                                        .Select(document => documentDescriptorFactory.Create(document))
                                        .Where(descriptor => descriptor != null)
                                        .ToList();
        }

        [CanBeNull]
        public IInspectionDescriptor Inspection { get; private set; }

        [CanBeNull]
        public IInspectionDescriptor TerritorialInspection { get; private set; }

        [NotNull]
        public override string Status
        {
            get { return status; }
        }

        [NotNull]
        public override ICollection<IDocumentDescriptor> GetDocuments()
        {
            // The same list instance is returned on every call, not a copy.
            return documentDescriptors;
        }

        public static IFnsReportDCDescriptor Create([CanBeNull] IFnsReportDC source, [CanBeNull] IOrganizationDescriptor organization)
        {
            return DescriptorsFactory.CreateSafely(source, dc => new FnsReportDCDescriptor(dc, organization));
        }

        private readonly string status;
        private readonly ICollection<IDocumentDescriptor> documentDescriptors;
    }
}
