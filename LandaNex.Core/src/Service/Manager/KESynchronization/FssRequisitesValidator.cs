/*
 * Decides whether received FSS requisites may be applied to an organization. It rejects the
 * requisites when the organization already has FSS data, when they are incomplete, or when their
 * registration number conflicts with the one read from the certificate.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.KESynchronization
{
	public class FssRequisitesValidator : IFssRequisitesValidator
	{
		/// <summary>
		/// The checks run in order and the first failure returns false. For example, requisites
		/// with a certificate and registration number "123" are rejected when the certificate
		/// carries "456", but accepted when the certificate number is null.
		/// </summary>
		public bool AreValid(OrganizationFssRequisites requisites, IOrganization organization, string regNumberFromReceivedCertificate)
		{
			if (FoundOrganizationAlreadyHasFssRequisites(organization))
				return false;
			if (RequisitesAreIncomplete(requisites, regNumberFromReceivedCertificate))
				return false;
			if (RegNumberIsNotSameAsRegNumberFromCertificate(requisites, regNumberFromReceivedCertificate))
				return false;
			return true;
		}

		/// <summary>
		/// A null organization counts as having no FSS data, so validation continues.
		/// </summary>
		private static bool FoundOrganizationAlreadyHasFssRequisites(IOrganization organization)
		{
			if (organization == null)
				return false;
			return organization.FssCertificate != null || organization.FssRegNumber != null;
		}

		/// <summary>
		/// Requisites are complete when they have a certificate and a registration number can be
		/// obtained from either the requisites or the received certificate.
		/// </summary>
		private static bool RequisitesAreIncomplete(OrganizationFssRequisites requisites, string regNumberFromReceivedCertificate)
		{
			return requisites == null
			       || requisites.FssCertificate == null
			       || (requisites.FssCertificate != null && requisites.RegistrationNumber == null && regNumberFromReceivedCertificate == null);
		}

		/// <summary>
		/// A mismatch is reported only when both numbers are present. If either one is null, this
		/// check passes.
		/// </summary>
		private static bool RegNumberIsNotSameAsRegNumberFromCertificate(OrganizationFssRequisites requisites, string regNumberFromReceivedCertificate)
		{
			return regNumberFromReceivedCertificate != null && requisites.RegistrationNumber != null && regNumberFromReceivedCertificate != requisites.RegistrationNumber;
		}
	}
}
