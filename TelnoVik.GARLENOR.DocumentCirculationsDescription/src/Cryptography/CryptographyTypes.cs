/*
 * Lists the known cryptography types as static fields and finds one of them by name.
 * GetCryptographyType scans this class's fields through FieldsSelector for a value that is a
 * CryptographyType and whose abstract type name equals the argument, then casts the match.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.FieldsAnalyzer;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography
{
    public static class CryptographyTypes
    {
        public static CryptographyType GetCryptographyType(string cryptographyTypeName)
        {
            FieldsSelector fieldsSelector = new FieldsSelector();
            return (CryptographyType)fieldsSelector.GetFieldValue(typeof(CryptographyTypes), new SearchCondition_IsDescendantOfTypeAndAbstractTypeNameEquals(typeof(CryptographyType), cryptographyTypeName));
        }

        /// <summary>
        /// The string here is what a name lookup must match, and the comparison uses string
        /// equality, so case counts.
        /// </summary>
        public static CryptographyType Capicom = new CryptographyType("capicom");
        public static CryptographyType CryptoApi = new CryptographyType("cryptoApi");
        public static CryptographyType CryptoApiWithNoEncryption = new CryptographyType("cryptoApiWithNoEncryption");
        public static CryptographyType Gnivc = new CryptographyType("gnivc");
    }
}
