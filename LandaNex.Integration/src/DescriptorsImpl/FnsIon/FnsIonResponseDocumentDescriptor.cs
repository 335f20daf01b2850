/*
 * Describes an ION response document, forwarding the concrete FnsIonResponseDocument, type label
 * and content type to DocumentDescriptor with no extra state.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonResponseDocumentDescriptor : DocumentDescriptor, IFnsIonResponseDocumentDescriptor
    {
        /// <summary>
        /// Private, so only this class can build one; a null documentType is passed on as is.
        /// </summary>
        private FnsIonResponseDocumentDescriptor([NotNull] FnsIonResponseDocument source, [CanBeNull] string documentType, ContentType contentType)
            : base(source, documentType, contentType)
        {
        }
    }
}
