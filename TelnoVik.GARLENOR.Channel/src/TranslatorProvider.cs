/*
 * Delegate that chooses a translator collection for a format version and an external DC type.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public delegate IOtpTranslatorCollection TranslatorProvider(string formatVersion, string externalDCType);
}
