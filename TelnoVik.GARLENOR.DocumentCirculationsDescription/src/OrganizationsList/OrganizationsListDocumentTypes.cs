/*
 * Holds the one document type "organizationsList", with Xml content and the last constructor flag
 * set to true, bound to the given DCType.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationsList
{
	public class OrganizationsListDocumentTypes : DocumentTypes
	{
		public OrganizationsListDocumentTypes(DCType dcType)
		{
			OrganizationsList = new DocumentType(dcType, "organizationsList", DocumentContentTypes.Xml, true);
		}

		public readonly DocumentType OrganizationsList;
    }
}
