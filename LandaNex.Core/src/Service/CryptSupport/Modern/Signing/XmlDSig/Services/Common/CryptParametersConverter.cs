/*
 * Translates in both directions between CryptParameters and the XML-DSig algorithm identifiers for
 * signature and digest methods. Parameters are matched by Type only, so any parameters sharing the
 * Type of CryptParameters.CryptoPro or CryptoProGost2012 map alike, and anything else throws
 * ArgumentException.
 */
using System;

using TelnoVik.GARLENOR.Cryptography.CryptoApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.Services.Common
{
    public class CryptParametersConverter : ICryptParametersConverter
    {
        public string GetSignatureMethodAlgorithm(CryptParameters cryptParameters)
        {
            if (cryptParameters == null)
                throw new ArgumentNullException("cryptParameters");
            // Output is always the urn identifier. The http form accepted by
            // GetForSignatureMethodAlgorithm is never produced, so a round trip starting from it
            // ends in the urn form.
            if (cryptParameters.Type == CryptParameters.CryptoPro.Type)
                return "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411";
            if (cryptParameters.Type == CryptParameters.CryptoProGost2012.Type)
                return "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256";
            throw new ArgumentException(string.Format("Неизвестный тип криптографии: '{0}' - '{1}'", cryptParameters.Type, cryptParameters.Name));
        }

        public CryptParameters GetForSignatureMethodAlgorithm(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            // Two identifiers, the http xmldsig-more one and the urn one, both map to CryptoPro;
            // only the urn identifier is recognised for the 2012 algorithm.
            if (EqualsIgnoreCase(name, @"http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411"))
                return CryptParameters.CryptoPro;
            if (EqualsIgnoreCase(name, @"urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411"))
                return CryptParameters.CryptoPro;
            if (EqualsIgnoreCase(name, @"urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256"))
                return CryptParameters.CryptoProGost2012;
            // Unrecognised names throw, with the name quoted in the message.
            throw new ArgumentException("Неизвестный тип криптографии: '" + name + "'");
        }

        public string GetDigestMethodAlgorithm(CryptParameters cryptParameters)
        {
            if (cryptParameters == null)
                throw new ArgumentNullException("cryptParameters");
            if (cryptParameters.Type == CryptParameters.CryptoPro.Type)
                return "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411";
            if (cryptParameters.Type == CryptParameters.CryptoProGost2012.Type)
                return "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256";
            throw new ArgumentException(string.Format("Неизвестный тип криптографии: '{0}' - '{1}'", cryptParameters.Type, cryptParameters.Name));
        }

        public CryptParameters GetForDigestMethodAlgorithm(string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            // Digest lookup follows the same pattern as the signature lookup: two accepted
            // identifiers for CryptoPro, one for CryptoProGost2012.
            if (EqualsIgnoreCase(name, @"http://www.w3.org/2001/04/xmldsig-more#gostr3411"))
                return CryptParameters.CryptoPro;
            if (EqualsIgnoreCase(name, @"urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411"))
                return CryptParameters.CryptoPro;
            if (EqualsIgnoreCase(name, @"urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256"))
                return CryptParameters.CryptoProGost2012;
            throw new ArgumentException("Неизвестный тип криптографии: '" + name + "'");
        }

        /// <summary>
        /// The comparison uses the invariant culture and ignores case, so an identifier written in
        /// upper case, such as one starting with URN:IETF, still matches.
        /// </summary>
        private bool EqualsIgnoreCase(string name, string url)
        {
            return string.Equals(name, url, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
