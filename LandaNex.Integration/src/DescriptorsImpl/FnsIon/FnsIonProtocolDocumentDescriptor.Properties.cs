/*
 * Exposes the FileName of the FnsIonProtocolDocument behind the descriptor; Source casts
 * InnerDocument, so any other document type makes the getter throw InvalidCastException.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonProtocolDocumentDescriptor
    {
        public string FileName
        {
            get { return Source.FileName; }
        }

        private FnsIonProtocolDocument Source
        {
            get { return (FnsIonProtocolDocument)InnerDocument; }
        }
    }
}
