/*
 * Describes an ION request acknowledgement, handing the concrete
 * FnsIonRequestAcknowledgementDocument, type label and content type unchanged to
 * DocumentDescriptor and keeping no state of its own.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonRequestAckDocumentDescriptor : DocumentDescriptor, IFnsIonRequestAckDocumentDescriptor
    {
        /// <summary>
        /// Private, so instances come only from code within this class.
        /// </summary>
        private FnsIonRequestAckDocumentDescriptor([NotNull] FnsIonRequestAcknowledgementDocument source, [CanBeNull] string documentType, ContentType contentType)
            : base(source, documentType, contentType)
        {
        }
    }
}
