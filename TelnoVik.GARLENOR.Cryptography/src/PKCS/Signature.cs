/*
 * Holds an encoded signed message and extracts the certificates embedded in it. GetCertificates
 * wraps each certificate's DER encoding in a Certificate. GetCertificatesContents returns the raw
 * DER bytes, in the same order.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.Cryptography.AsnParser;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
    public class Signature
    {
        private readonly byte[] content;

        /// <summary>
        /// The array is stored, not copied, and is parsed again on every call to either method.
        /// </summary>
        public Signature(byte[] content)
        {
            this.content = content;
        }

        public Certificate[] GetCertificates()
        {
            // A message that carries no certificates yields an empty array, not null.
            var certs = new SignedData(content).GetCertificates();
            var certificates = new List<Certificate>();
            foreach(var certificate in certs)
                certificates.Add(new Certificate(certificate.Type.SerializeDer()));
            return certificates.ToArray();
        }

        public byte[][] GetCertificatesContents()
        {
            var certs = new SignedData(content).GetCertificates();
            var certificates = new List<byte[]>();
            foreach(var certificate in certs)
                certificates.Add(certificate.Type.SerializeDer());
            return certificates.ToArray();
        }
    }
}
