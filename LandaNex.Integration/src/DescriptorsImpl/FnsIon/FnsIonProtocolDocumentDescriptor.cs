/*
 * Describes an ION protocol document, passing the concrete FnsIonProtocolDocument, its type label
 * and content type straight to DocumentDescriptor without adding state of its own.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonProtocolDocumentDescriptor : DocumentDescriptor, IFnsIonProtocolDocumentDescriptor
    {
        /// <summary>
        /// Private, so only code inside this class can create one.
        /// </summary>
        private FnsIonProtocolDocumentDescriptor([NotNull] FnsIonProtocolDocument source, [CanBeNull] string documentType, ContentType contentType)
            : base(source, documentType, contentType)
        {
        }
    }
}
