/*
 * Modes for the second IDocumentsFactory Create overload, where LegacyFormats is the default.
 */
namespace TelnoVik.Formats
{
    public enum DocumentsFactoryMode
    {
        LegacyFormats,
        Flash,
        Transition
    }
}
