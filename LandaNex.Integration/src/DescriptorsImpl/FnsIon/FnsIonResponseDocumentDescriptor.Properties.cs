/*
 * Exposes the file name and document type of the FnsIonResponseDocument behind the descriptor.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonResponseDocumentDescriptor
    {
        public string FileName
        {
            get { return Source.FileName; }
        }

        /// <summary>
        /// Reads the response document's own DocumentType field on each access.
        /// </summary>
        public string ResponseDocumentType
        {
            get { return Source.DocumentType; }
        }

        private FnsIonResponseDocument Source
        {
            get { return (FnsIonResponseDocument)InnerDocument; }
        }
    }
}
