/*
 * String codes for the role of a signer. Three field names differ from their values; for example,
 * Organization holds "organizationRepresentative", so stored text must come from the value.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Constants
{
    [ComVisible(false)]
    public static class SignatureTypeConstants
    {
        public const string Organization = "organizationRepresentative";
        public const string Chief = "chief";
        public const string PfrBookkeeper = "pfrBookkeeper";
        public const string PfrRepresentative = "pfrRepresentative";
        public const string Provider = "providerRepresentative";
        public const string Inspection = "inspectionRepresentative";
    }
}
