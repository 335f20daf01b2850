/*
 * Picks the signing certificate for Fns534 submission DCs. It checks that the account and DC are
 * non-null, throwing ArgumentNullException otherwise, and then delegates to the injected
 * IPermissionSignCertificateProvider. It adds no rule of its own to the certificate choice.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	public class Fns534SubmissionDCSignCertificateProvider : ISignCertificateProvider<IFns534SubmissionDC>
	{
		private readonly IPermissionSignCertificateProvider signCertificateProvider;

		public Fns534SubmissionDCSignCertificateProvider(
			[NotNull] IPermissionSignCertificateProvider signCertificateProvider)
		{
			// A null dependency fails here at construction instead of at the first call.
			if(signCertificateProvider == null) throw new ArgumentNullException("signCertificateProvider");
			this.signCertificateProvider = signCertificateProvider;
		}

		public Certificate GetCertificate(IAccount account, IFns534SubmissionDC dc)
		{
			if(account == null) throw new ArgumentNullException("account");
			if(dc == null) throw new ArgumentNullException("dc");
			return signCertificateProvider.GetCertificate(account, dc);
		}
	}
}
