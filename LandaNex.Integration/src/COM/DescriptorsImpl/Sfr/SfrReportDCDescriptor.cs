/*
 * Exposes an SFR report container to COM. At construction it converts the contained documents
 * through SfrDocumentDescriptorFactory, dropping null results, and converts the inspection. The
 * base DCDescriptor reads the list through the Documents override.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Sfr
{
    [ComVisible(true)]
    [Guid("5108e98a-4279-4e2a-a7f1-56bdb6e71e45")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SfrReportDCDescriptor : DCDescriptor, ISfrReportDCDescriptor
    {
        private readonly ICollection<DocumentDescriptor> documentDescriptors;

        /// <summary>
        /// Public, unlike the constructors of the other descriptors, so callers can build one
        /// without going through Create.
        /// </summary>
        public SfrReportDCDescriptor([NotNull] Integration.Descriptors.Sfr.ISfrReportDCDescriptor source) : base(source)
        {
            // GetDocuments is enumerated once here. Null results from the factory are removed
            // before they reach the base class.
            documentDescriptors = source.GetDocuments().Select(SfrDocumentDescriptorFactory.Create).Where(descriptor => descriptor != null).ToList();
            Inspection = InspectionDescriptor.Create(source.Inspection);
        }

        /// <summary>
        /// Getter-only, so only the constructor can set it.
        /// </summary>
        public IInspectionDescriptor Inspection { get; }

        internal static SfrReportDCDescriptor Create(Integration.Descriptors.Sfr.ISfrReportDCDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, s => new SfrReportDCDescriptor(s));
        }

        /// <summary>
        /// Supplies the converted list to the base class.
        /// </summary>
        protected override ICollection<DocumentDescriptor> Documents { get { return documentDescriptors; } }
    }
}
