using System;

namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// The sender's stamp: signer's and provider's certificates and the signing time.
    /// </summary>
    public class StampInfoNP
    {
        public InputContent Certificate { get; set; }

        public InputContent ProviderCertificate { get; set; }

        public DateTime? SignDateTime { get; set; }
    }
}
