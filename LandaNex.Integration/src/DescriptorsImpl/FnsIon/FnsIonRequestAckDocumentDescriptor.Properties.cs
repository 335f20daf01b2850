/*
 * Gives the file name and receive time of the FnsIonRequestAcknowledgementDocument behind the
 * descriptor, read from it on each access.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonRequestAckDocumentDescriptor
    {
        public string FileName
        {
            get { return Source.FileName; }
        }

        public DateTime ReceiveDateTime
        {
            get { return Source.ReceiveDateTime; }
        }

        /// <summary>
        /// The cast needs InnerDocument to be an acknowledgement document, or InvalidCastException
        /// is thrown.
        /// </summary>
        private FnsIonRequestAcknowledgementDocument Source
        {
            get { return (FnsIonRequestAcknowledgementDocument)InnerDocument; }
        }
    }
}
