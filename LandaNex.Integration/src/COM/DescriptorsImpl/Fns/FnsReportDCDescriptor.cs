/*
 * Builds a COM-visible report DC descriptor on top of DCDescriptor. The constructor converts each
 * source document with FnsDocumentDescriptorFactory.Create, drops null results and stores the rest
 * in the list that the Documents override returns. It also wraps the Inspection and
 * TerritorialInspection sources with InspectionDescriptor.Create. Create passes a possibly null
 * source to COMDescriptorsFactory.CreateSafely with the private constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns
{
    [Guid("11A8F867-34B9-4cf2-A023-D46B3EE5C73B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FnsReportDCDescriptor : DCDescriptor, COM.Descriptors.Fns.IFnsReportDCDescriptor
    {
        private FnsReportDCDescriptor(
            [NotNull] IFnsReportDCDescriptor source)
            : base(source)
        {
            // ToList runs the conversion once, so Documents always returns this same fixed list.
            // For example, five source documents where two convert to null leave three entries.
            documentDescriptors = source.GetDocuments()
                .Select(FnsDocumentDescriptorFactory.Create)
                .Where(descriptor => descriptor != null)
                .ToList();
            Inspection = InspectionDescriptor.Create(source.Inspection);
            TerritorialInspection = InspectionDescriptor.Create(source.TerritorialInspection);
        }

        public IInspectionDescriptor Inspection { get; private set; }
        public IInspectionDescriptor TerritorialInspection { get; private set; }

        internal static FnsReportDCDescriptor Create(
            [CanBeNull] IFnsReportDCDescriptor source)
        {
            return COMDescriptorsFactory
                .CreateSafely(source, s => new FnsReportDCDescriptor(s));
        }

        protected override ICollection<DocumentDescriptor> Documents
        {
            get { return documentDescriptors; }
        }

        private readonly ICollection<DocumentDescriptor> documentDescriptors;
    }
}
