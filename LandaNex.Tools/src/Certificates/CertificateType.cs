/*
 * Kinds of certificate owner; Unknown is listed first, so it is the default value.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificates
{
    public enum CertificateType
    {
        Unknown,
        
        LegalEntity,
        
        IndividualBusinessman,
        
        Person
    }
}
