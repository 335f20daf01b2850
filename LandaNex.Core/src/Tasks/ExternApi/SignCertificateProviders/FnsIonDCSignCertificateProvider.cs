/*
 * Picks the signing certificate for FNS ION DCs, controlled by a settings flag. When
 * FnsOrganizationSignatureCertificateForIONEnabled is off, the account's own certificate is
 * returned and the DC's organization is never consulted. When the flag is on, the choice is
 * delegated to the injected IPermissionSignCertificateProvider.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class FnsIonDCSignCertificateProvider : ISignCertificateProvider<IFnsIonDC>
	{
		private readonly IKELiteCoreSettings landaNexCoreSettings;
		private readonly IPermissionSignCertificateProvider permissionSignCertificateProvider;

		public FnsIonDCSignCertificateProvider(
			[NotNull] IKELiteCoreSettings landaNexCoreSettings,
			[NotNull] IPermissionSignCertificateProvider permissionSignCertificateProvider)
		{
			// Both dependencies are required, and a null one throws ArgumentNullException at
			// construction.
			if(landaNexCoreSettings == null) throw new ArgumentNullException("landaNexCoreSettings");
			if(permissionSignCertificateProvider == null) throw new ArgumentNullException("permissionSignCertificateProvider");
			this.landaNexCoreSettings = landaNexCoreSettings;
			this.permissionSignCertificateProvider = permissionSignCertificateProvider;
		}

		public Certificate GetCertificate(IAccount account, IFnsIonDC dc)
		{
			if(account == null) throw new ArgumentNullException("account");
			if(dc == null) throw new ArgumentNullException("dc");
			// The flag is read on every call, so the setting in force at signing time decides. The
			// null checks above still apply even when the flag is off and the DC goes unused.
			if(!landaNexCoreSettings.FnsOrganizationSignatureCertificateForIONEnabled)
				return account.Certificate;
			return permissionSignCertificateProvider.GetCertificate(account, dc);
		}
	}
}
