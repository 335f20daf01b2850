/*
 * Answers an inspection description request with the inspection code, its certificates as raw byte
 * arrays, a CryptoApi support flag and the UTC time the data was collected. All of these are fixed
 * at construction.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.InspectionDescription
{
    [Deserializable]
    public class Response
    {
        public Response(string inspectionCode, byte[][] certificates, bool supportsCryptoApi, DateTime collectedAtUtcDateTime)
        {
            this.inspectionCode = inspectionCode;
            // The jagged array is stored by reference, not copied, so callers of Certificates
            // share the same arrays and can change them.
            this.certificates = certificates;
            this.supportsCryptoApi = supportsCryptoApi;
            this.collectedAtUtcDateTime = collectedAtUtcDateTime;
        }

        public string InspectionCode { get { return inspectionCode; } }
        public byte[][] Certificates { get { return certificates; } }
        public bool SupportsCryptoApi { get { return supportsCryptoApi; } }
        public DateTime CollectedAtUtcDateTime { get { return collectedAtUtcDateTime; } }

        private Response()
        {
        }

        private string inspectionCode;
        private byte[][] certificates;
        private bool supportsCryptoApi;
        private DateTime collectedAtUtcDateTime;
    }
}
