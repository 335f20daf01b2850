/*
 * Carries the circulation identifiers of a document size request. The array is kept by reference,
 * so later changes to it show through DCIds.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.DocumentsSize
{
    [Deserializable]
    public class Request
    {
        public Request(Guid[] dcIds)
        {
            this.dcIds = dcIds;
        }

        public Guid[] DCIds { get { return dcIds; } }

        private Request()
        {
        }

        private Guid[] dcIds;
    }
}
