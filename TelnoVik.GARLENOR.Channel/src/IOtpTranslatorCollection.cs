/*
 * Holds one translator per naming domain; the OTP serializer calls ToExternalName on each when it
 * writes the matching attribute.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface IOtpTranslatorCollection
    {
        IOtpTranslator ContentTypeTranslator { get; }
        IOtpTranslator SubjectTypeTranslator { get; }
        IOtpTranslator RoleTranslator { get; }
        IOtpTranslator TransactionTypeTranslator { get; }
        IOtpTranslator DocumentTypeTranslator { get; }
        IOtpTranslator DCTypeTranslator { get; }
    }
}
