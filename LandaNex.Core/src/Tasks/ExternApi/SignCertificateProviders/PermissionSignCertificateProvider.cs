/*
 * Chooses a signing certificate by organization. For a DC, the organization is resolved through
 * IDCOrganizationProvider and the organization overload is used. That overload prefers the
 * organization's SignCertificate and falls back to the account's certificate when none is set.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class PermissionSignCertificateProvider : IPermissionSignCertificateProvider
	{
		private readonly IDCOrganizationProvider organizationProvider;

		public PermissionSignCertificateProvider([NotNull] IDCOrganizationProvider organizationProvider)
		{
			if(organizationProvider == null) throw new ArgumentNullException("organizationProvider");
			this.organizationProvider = organizationProvider;
		}

		public Certificate GetCertificate(IAccount account, IDC dc)
		{
			if(account == null) throw new ArgumentNullException("account");
			if(dc == null) throw new ArgumentNullException("dc");
			// The resolved organization goes through the second overload, so a null result there
			// throws ArgumentNullException for "organization".
			return GetCertificate(account, organizationProvider.GetOrganization(dc));
		}

		public Certificate GetCertificate(IAccount account, IOrganization organization)
		{
			if(account == null) throw new ArgumentNullException("account");
			if(organization == null) throw new ArgumentNullException("organization");
			var chief = organization.SignCertificate;
			// No organization certificate means signing falls back to the account's own
			// certificate instead of failing.
			if(chief == null)
				return account.Certificate;
			return chief.GetX509Certificate();
		}
	}
}
