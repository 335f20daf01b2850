/*
 * Describes an ION document circulation. The base DCDescriptor takes the source and organization,
 * and the constructor adds the inspection, a status code from FnsIonDCStatusConverter and a
 * descriptor for each document. All three are computed once at construction, so Status and
 * GetDocuments return cached results rather than rereading the source.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal class FnsIonDCDescriptor : DCDescriptor, IFnsIonDCDescriptor
    {
        public IInspectionDescriptor Inspection { get; private set; }

        public override string Status
        {
            get { return status; }
        }

        public override ICollection<IDocumentDescriptor> GetDocuments()
        {
            return documentDescriptors;
        }

        private FnsIonDCDescriptor([NotNull] IFnsIonDC source, [CanBeNull] IOrganizationDescriptor organization)
            : base(source, organization)
        {
            Inspection = InspectionDescriptor.Create(source.Inspection);
            // An unmapped UIStatus throws from here, inside the lambda given to CreateSafely.
            status = new FnsIonDCStatusConverter().ConvertForIntegration(source.UIStatus);
            // The factory field is already set here because field initializers run before the
            // constructor body. Documents the factory maps to null are dropped, and ToList builds
            // the list at once.
            documentDescriptors = source.GetDocuments()
                .Select(document => documentDescriptorFactory.Create(document))
                .Where(descriptor => descriptor != null)
                .ToList();
        }

        [CanBeNull]
        public static IFnsIonDCDescriptor Create([CanBeNull] IFnsIonDC source, [CanBeNull] IOrganizationDescriptor organization)
        {
            return DescriptorsFactory.CreateSafely(source, s => new FnsIonDCDescriptor(s, organization));
        }

        private readonly string status;
        private readonly ICollection<IDocumentDescriptor> documentDescriptors;
        private readonly IDocumentDescriptorFactory documentDescriptorFactory = new FnsIonDocumentDescriptorFactory();
    }
}
