/*
 * Builds a COM-visible DC descriptor on top of DCDescriptor, adding the DC's Inspection. The
 * constructor converts every source document through FnsIonDocumentDescriptorFactory.Create, skips
 * null results and keeps the rest in the list returned by the Documents override. Create passes a
 * possibly null source to COMDescriptorsFactory.CreateSafely with the private constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.FnsIon
{
    [Guid("A937116C-8369-4b4f-97D6-FA16E1E7E6AA")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FnsIonDCDescriptor : DCDescriptor, COM.Descriptors.FnsIon.IFnsIonDCDescriptor
    {
        private FnsIonDCDescriptor(
            [NotNull] IFnsIonDCDescriptor source)
            : base(source)
        {
            // ToList fixes which documents are held, so documents added to the source later are
            // not picked up.
            documentDescriptors = source.GetDocuments()
                .Select(document => FnsIonDocumentDescriptorFactory.Create(document))
                .Where(descriptor => descriptor != null)
                .ToList();
            Inspection = InspectionDescriptor.Create(source.Inspection);
        }

        public IInspectionDescriptor Inspection { get; private set; }

        internal static FnsIonDCDescriptor Create(
            [CanBeNull] IFnsIonDCDescriptor source)
        {
            return COMDescriptorsFactory
                .CreateSafely(source, s => new FnsIonDCDescriptor(s));
        }

        protected override ICollection<DocumentDescriptor> Documents
        {
            get { return documentDescriptors; }
        }

        private readonly ICollection<DocumentDescriptor> documentDescriptors;
    }
}
