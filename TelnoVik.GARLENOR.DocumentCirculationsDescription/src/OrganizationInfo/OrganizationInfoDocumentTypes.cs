/*
 * Catalogue with a single open Xml document kind, "organizationInfo", bound to the given DCType.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationInfo
{
    public class OrganizationInfoDocumentTypes : DocumentTypes
    {
        public readonly DocumentType OrganizationInfo;

        public OrganizationInfoDocumentTypes(DCType dcType)
        {
            this.OrganizationInfo = new DocumentType(dcType, "organizationInfo", DocumentContentTypes.Xml, true);
        }
    }
}
