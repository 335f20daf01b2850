/*
 * Supplies signing certificates for statistics-report docflows by validating both arguments and
 * passing the docflow to the injected permission-based provider.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	/// <summary>
	/// Uses the organization's sign certificate, or the account certificate if none is set.
	/// </summary>
	public class StatReportDCSignCertificateProvider : ISignCertificateProvider<IStatReportDC>
	{
		private readonly IPermissionSignCertificateProvider permissionSignCertificateProvider;

		/// <summary>
		/// The shared provider is required; a null one fails at construction.
		/// </summary>
		public StatReportDCSignCertificateProvider([NotNull] IPermissionSignCertificateProvider permissionSignCertificateProvider)
		{
			if(permissionSignCertificateProvider == null) throw new ArgumentNullException("permissionSignCertificateProvider");
			this.permissionSignCertificateProvider = permissionSignCertificateProvider;
		}

		public Certificate GetCertificate(IAccount account, IStatReportDC dc)
		{
			// Checking here makes a null argument fail with this method's parameter name before
			// the shared provider is reached, whichever implementation is injected.
			if(account == null) throw new ArgumentNullException("account");
			if(dc == null) throw new ArgumentNullException("dc");
			return permissionSignCertificateProvider.GetCertificate(account, dc);
		}
	}
}
