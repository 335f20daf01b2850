/*
 * Signature type strings that SignatureTypeConverter maps per docflow kind, treating the
 * cu-representative and cu-local-representative values as the same signer.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types
{
    public static class SignatureType
    {
        public static string OrganizationRepresentative { get; } = "urn:signature:organization-representative";
        public static string ProviderRepresentative { get; } = "urn:signature:provider-representative";
        public static string CURepresentative { get; } = "urn:signature:cu-representative";
        public static string CULocalRepresentative { get; } = "urn:signature:cu-local-representative";
    }
}
