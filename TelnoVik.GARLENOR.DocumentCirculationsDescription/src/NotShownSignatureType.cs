/*
 * SignatureType variant whose constructor sets IsToBeShown to false, replacing the true set by the
 * SignatureType constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    class NotShownSignatureType : SignatureType
    {
        public NotShownSignatureType(string roleName, string subjectTypeName) : base(roleName, subjectTypeName)
        {
            IsToBeShown = false;
        }
    }
}
