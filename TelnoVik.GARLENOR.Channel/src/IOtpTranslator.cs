/*
 * Converts names between internal and external form, in both directions.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface IOtpTranslator
    {
        string ToInternalName(string externalName);
        string ToExternalName(string internalName);
    }
}
