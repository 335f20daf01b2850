/*
 * Builds the integration view of a pension fund report circulation. It reads the inspection, form
 * type and correction type, and converts the UI status through PfrReportDCStatusConverter. It also
 * turns the documents into descriptors with PfrDocumentDescriptorFactory. Everything is captured
 * in the constructor, so the result is a snapshot; a status the converter does not know makes
 * construction throw.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
    internal class PfrReportDCDescriptor : DCDescriptor, IPfrReportDCDescriptor
    {
        private PfrReportDCDescriptor([NotNull] IPFRReportDC source, [CanBeNull] IOrganizationDescriptor organization)
            : base(source, organization)
        {
            // The inspection is taken from PfrInspection; unlike the tax report view, there is no
            // territorial inspection.
            Inspection = InspectionDescriptor.Create(source.PfrInspection);
            FormType = source.FormType;
            CorrectionType = source.CorrectionType;
            status = new PfrReportDCStatusConverter().ConvertForIntegration(source.UIStatus);
            // This uses the instance field documentDescriptorFactory. Field initialisers run
            // before the constructor body, so the factory already exists here. Null descriptors,
            // such as those for report description documents, are filtered out.
            documentDescriptors =
                source
                    .GetDocuments()
                    .Select(document => documentDescriptorFactory.Create(document))
                    .Where(descriptor => descriptor != null)
                    .ToList();
        }

        public IInspectionDescriptor Inspection { get; private set; }

        public string FormType { get; private set; }

        public string CorrectionType { get; private set; }

        public static IPfrReportDCDescriptor Create([CanBeNull] IPFRReportDC source, [CanBeNull] IOrganizationDescriptor organization)
        {
            return DescriptorsFactory.CreateSafely(source, dc => new PfrReportDCDescriptor(dc, organization));
        }

        public override string Status
        {
            get { return status; }
        }

        public override ICollection<IDocumentDescriptor> GetDocuments()
        {
            // The same list instance is returned on every call.
            return documentDescriptors;
        }

        private readonly string status;
        private readonly ICollection<IDocumentDescriptor> documentDescriptors;
        /// <summary>
        /// Unlike the tax report view, each descriptor creates its own factory instance.
        /// </summary>
        private readonly IDocumentDescriptorFactory documentDescriptorFactory = new PfrDocumentDescriptorFactory();
    }
}
