/*
 * Describes an ION request document by passing the concrete FnsIonRequestDocument, its type label
 * and content type directly to DocumentDescriptor, adding no state.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonRequestDocumentDescriptor : DocumentDescriptor, IFnsIonRequestDocumentDescriptor
    {
        /// <summary>
        /// Private constructor; documentType may be null and is passed on unchanged.
        /// </summary>
        private FnsIonRequestDocumentDescriptor([NotNull] FnsIonRequestDocument source, [CanBeNull] string documentType, ContentType contentType)
            : base(source, documentType, contentType)
        {
        }
    }
}
