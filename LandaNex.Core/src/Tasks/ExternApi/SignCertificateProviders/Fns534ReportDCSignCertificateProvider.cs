/*
 * Picks the signing certificate for Fns534 report DCs. Both overloads reject a null account or
 * null second argument with ArgumentNullException, then delegate unchanged to the injected
 * IPermissionSignCertificateProvider. The organization overload lets callers that already hold an
 * IOrganization get a certificate without a DC.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class Fns534ReportDCSignCertificateProvider : IFns534ReportDCSignCertificateProvider
	{
		private readonly IPermissionSignCertificateProvider permissionSignCertificateProvider;

		/// <summary>
		/// A null dependency fails here at construction instead of at the first certificate
		/// request.
		/// </summary>
		public Fns534ReportDCSignCertificateProvider([NotNull] IPermissionSignCertificateProvider permissionSignCertificateProvider)
		{
			if(permissionSignCertificateProvider == null) throw new ArgumentNullException("permissionSignCertificateProvider");
			this.permissionSignCertificateProvider = permissionSignCertificateProvider;
		}

		public Certificate GetCertificate(IAccount account, IFns534ReportDC dc)
		{
			if(account == null) throw new ArgumentNullException("account");
			if(dc == null) throw new ArgumentNullException("dc");
			// The DC goes straight to the permission provider, which decides how to reach its
			// organization.
			return permissionSignCertificateProvider.GetCertificate(account, dc);
		}

		public Certificate GetCertificate(IAccount account, IOrganization organization)
		{
			if(account == null) throw new ArgumentNullException("account");
			if(organization == null) throw new ArgumentNullException("organization");
			return permissionSignCertificateProvider.GetCertificate(account, organization);
		}
	}
}
