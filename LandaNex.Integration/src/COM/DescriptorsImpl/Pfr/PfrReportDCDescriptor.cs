/*
 * Exposes a PFR report document container to COM. At construction it converts each contained
 * document through PfrDocumentDescriptorFactory, drops null results and keeps the list. It also
 * converts the inspection and copies the form and correction types. The base DCDescriptor reaches
 * the list through the protected Documents override.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr
{
    [ComVisible(true)]
    [Guid("6E5AB86F-5E01-4dde-84F3-991EBEFDF2C3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PfrReportDCDescriptor : DCDescriptor, IPfrReportDCDescriptor
    {
        /// <summary>
        /// Built once in the constructor and not replaced afterwards.
        /// </summary>
        private readonly ICollection<DocumentDescriptor> documentDescriptors;

        private PfrReportDCDescriptor([NotNull] Integration.Descriptors.Pfr.IPfrReportDCDescriptor source) : base(source)
        {
            // ToList reads GetDocuments once, so later changes to the source are not reflected.
            // Null results from the factory are removed before they reach the base class.
            documentDescriptors = source.GetDocuments().Select(document => PfrDocumentDescriptorFactory.Create(document)).Where(descriptor => descriptor != null).ToList();
            Inspection = InspectionDescriptor.Create(source.Inspection);
            FormType = source.FormType;
            CorrectionType = source.CorrectionType;
        }

        public IInspectionDescriptor Inspection { get; private set; }
        public string FormType { get; private set; }
        public string CorrectionType { get; private set; }

        /// <summary>
        /// The constructor is private, so this is the only way to get an instance.
        /// </summary>
        internal static PfrReportDCDescriptor Create([CanBeNull] Integration.Descriptors.Pfr.IPfrReportDCDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, s => new PfrReportDCDescriptor(s));
        }

        /// <summary>
        /// Gives the base class the converted list rather than the source documents.
        /// </summary>
        protected override ICollection<DocumentDescriptor> Documents { get { return documentDescriptors; } }
    }
}
