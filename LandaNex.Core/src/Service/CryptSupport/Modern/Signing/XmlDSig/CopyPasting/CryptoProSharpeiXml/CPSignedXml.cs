/*
 * Supplies string identifiers for the digest, signature and HMAC algorithms that XmlDSig code
 * needs to name.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.XmlDSig.CopyPasting.CryptoProSharpeiXml
{
    /// <summary>
    ///     Залетные константы, не вошедшие в copypaсted Microsoft.Xml.Security, созданные productionом для работы с
    ///     УЦ, в некоторых местах
    /// </summary>
    public static class CPSignedXml
    {
        /// <summary>
        /// Each obsolete http identifier has a newer urn counterpart; the attribute only warns, so
        /// both values stay usable.
        /// </summary>
        [Obsolete]
        public const string XmlDsigGost3411UrlObsolete = "http://www.w3.org/2001/04/xmldsig-more#gostr3411";
        /// <summary>
        /// ICryptParametersConverter's comments name this constant and its obsolete twin as the
        /// possible digest method results.
        /// </summary>
        public const string XmlDsigGost3411Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr3411";

        [Obsolete]
        public const string XmlDsigGost3410UrlObsolete = "http://www.w3.org/2001/04/xmldsig-more#gostr34102001-gostr3411";

        /// <summary>
        /// ICryptParametersConverter's comments likewise name this constant and its obsolete twin
        /// as the possible signature method results.
        /// </summary>
        public const string XmlDsigGost3410Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102001-gostr3411";
        public const string XmlDsigGost3411HMACUrl = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:hmac-gostr3411";
        /// <summary>
        /// The 2012 constants come in 256 and 512 variants, each with a digest, a signature and an
        /// HMAC identifier.
        /// </summary>
        public const string XmlDsigGost3411_2012_256Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-256";
        public const string XmlDsigGost3410_2012_256Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-256";
        public const string XmlDsigGost3411_2012_256HMACUrl = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:hmac-gostr3411-2012-256";
        public const string XmlDsigGost3411_2012_512Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34112012-512";
        public const string XmlDsigGost3410_2012_512Url = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:gostr34102012-gostr34112012-512";
        public const string XmlDsigGost3411_2012_512HMACUrl = "urn:ietf:params:xml:ns:cpxmlsec:algorithms:hmac-gostr3411-2012-512";
    }
}
