namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Asn1
{
    using System;
    using Org.BouncyCastle.Asn1.X509;

    /// <summary>
    /// Обеспечивает доступ к атрибутам сертификата согласно <see href="http://www.ietf.org/rfc/rfc3280.txt"> RFC 3280 </see>.
    /// </summary>
    public class Certificate
    {
        /// <summary>
        /// The wrapped BouncyCastle structure; callers outside the assembly see only the converted
        /// attributes.
        /// </summary>
        internal X509CertificateStructure Raw { get; private set; }

        internal Certificate(X509CertificateStructure bcCert)
        {
            this.Raw = bcCert;
        }

        /// <summary>
        /// Получает объект, представляющий подписанто сертификата.
        /// </summary>
        public Identity Issuer
        {
            // Each read builds a new Identity over the issuer name.
            get { return new Identity(this.Raw.Issuer); }
        }

        /// <summary>
        /// Получает дату и время начала действия сертификата.
        /// </summary>
        public DateTime NotBefore
        {
            // Converts the ASN.1 time value of the validity period to DateTime.
            get { return this.Raw.StartDate.ToDateTime(); }
        }

        /// <summary>
        /// Получает дату и время завершения действия сертификата.
        /// </summary>
        public DateTime NotAfter
        {
            get { return this.Raw.EndDate.ToDateTime(); }
        }

        /// <summary>
        /// Получает объект, представляющий владельца сертификата.
        /// </summary>
        public Identity Subject 
        { 
            // Each read builds a new Identity over the subject name.
            get { return new Identity(this.Raw.Subject); } 
        }

    }
}
