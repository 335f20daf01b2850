/*
 * Maps a signature type to a Russian description of the signer's role by comparing it against
 * known SignatureTypes values in turn.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    public static class SignatureTypeDescriptor
    {
        [CanBeNull]
        public static string FindDescription([NotNull] SignatureType signatureType)
        {
            if (signatureType == SignatureTypes.Chief)
                return "руководитель";
            if (signatureType == SignatureTypes.Inspection)
                return "представитель контролирующего органа";
            if (signatureType == SignatureTypes.Organization)
                return "представитель организации";
            // Gets the same text as Inspection, so both types read alike in the GUI.
            if (signatureType == SignatureTypes.PFRRepresentative)
                return "представитель контролирующего органа";
            if (signatureType == SignatureTypes.PFRBookkeeper)
                return "бухгалтер";
            if (signatureType == SignatureTypes.Provider)
                return "оператор связи";
            // Types not listed give null, so callers must handle a missing description.
            return null;
        }
    }
}
