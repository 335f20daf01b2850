/*
 * Maps external circulation, transaction and document type names to codes, which the OTP
 * serializer writes as extra attributes.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ITypeCodesProvider
    {
        string GetDCTypeCode(string externalDCType);
        string GetTransactionTypeCode(string externalTransactionType);
        string GetDocumentTypeCode(string externalDocumentType);
    }
}
