/*
 * Chooses the signing certificate for a docflow of any supported kind by testing it against seven
 * docflow interfaces in a fixed order. The docflow is cast to the first matching interface and
 * passed to the provider injected for that interface. The dispatcher holds no state beyond the
 * seven readonly providers set in the constructor. The rules for which certificate comes back,
 * including any fallback to the account certificate or an exception, live in those providers.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders
{
	/// <summary>
	/// Dispatches to the provider for the docflow's interface type.
	/// </summary>
	public class SignCertificateProvider : ISignCertificateProvider<IDC>
	{
		/// <summary>
		/// One provider per supported docflow interface; supporting a new docflow kind takes a
		/// field here, a constructor parameter and a check in GetCertificate, otherwise such
		/// docflows reach the ArgumentException at the end.
		/// </summary>
		private readonly ISignCertificateProvider<IFns534ReportDC> fns534ReportDCSignCertificateProvider;
		private readonly ISignCertificateProvider<IPFRReportDC> pfrReportDCSignCertificateProvider;
		private readonly ISignCertificateProvider<IFssDC> fssDCSignCertificateProvider;
		private readonly ISignCertificateProvider<IStatReportDC> statReportDCSignCertificateProvider;
		private readonly ISignCertificateProvider<IFnsIonDC> fnsIonDCSignCertificateProvider;
		private readonly ISignCertificateProvider<IFns534SubmissionDC> fns534SubmissionDcSignCertificateProvider;
		private readonly ISignCertificateProvider<ISfrReportDC> sfrReportDCSignCertificateProvider;

		/// <summary>
		/// All seven providers are required, so a missing registration fails when this object is
		/// built instead of on the first signing of that docflow kind.
		/// </summary>
		public SignCertificateProvider(
			[NotNull] ISignCertificateProvider<IFns534ReportDC> fns534ReportDCSignCertificateProvider,
			[NotNull] ISignCertificateProvider<IPFRReportDC> pfrReportDCSignCertificateProvider,
			[NotNull] ISignCertificateProvider<IFssDC> fssDCSignCertificateProvider,
			[NotNull] ISignCertificateProvider<IStatReportDC> statReportDCSignCertificateProvider,
			[NotNull] ISignCertificateProvider<IFnsIonDC> fnsIonDCSignCertificateProvider,
			[NotNull] ISignCertificateProvider<IFns534SubmissionDC> fns534SubmissionDCSignCertificateProvider,
			[NotNull] ISignCertificateProvider<ISfrReportDC> sfrReportDCSignCertificateProvider)
		{
			// Each check names the missing parameter, so the exception points at the provider that
			// was not supplied.
			if(fns534ReportDCSignCertificateProvider == null) throw new ArgumentNullException("fns534ReportDCSignCertificateProvider");
			if(pfrReportDCSignCertificateProvider == null) throw new ArgumentNullException("pfrReportDCSignCertificateProvider");
			if(fssDCSignCertificateProvider == null) throw new ArgumentNullException("fssDCSignCertificateProvider");
			if(statReportDCSignCertificateProvider == null) throw new ArgumentNullException("statReportDCSignCertificateProvider");
			if(fnsIonDCSignCertificateProvider == null) throw new ArgumentNullException("fnsIonDCSignCertificateProvider");
			if(fns534SubmissionDCSignCertificateProvider == null) throw new ArgumentNullException("fns534SubmissionDCSignCertificateProvider");
			if(sfrReportDCSignCertificateProvider == null) throw new ArgumentNullException("sfrReportDCSignCertificateProvider");
			this.fns534ReportDCSignCertificateProvider = fns534ReportDCSignCertificateProvider;
			this.pfrReportDCSignCertificateProvider = pfrReportDCSignCertificateProvider;
			this.fssDCSignCertificateProvider = fssDCSignCertificateProvider;
			this.statReportDCSignCertificateProvider = statReportDCSignCertificateProvider;
			this.fnsIonDCSignCertificateProvider = fnsIonDCSignCertificateProvider;
			this.fns534SubmissionDcSignCertificateProvider = fns534SubmissionDCSignCertificateProvider;
			this.sfrReportDCSignCertificateProvider = sfrReportDCSignCertificateProvider;
		}

		/// <summary>
		/// The first matching interface wins, so a docflow implementing several of them is handled
		/// by the earliest check; reordering these checks changes which certificate is used.
		/// </summary>
		public Certificate GetCertificate(IAccount account, IDC dc)
		{
			// Both arguments are checked before dispatch, so no provider is ever called from here
			// with a null account or docflow.
			if(account == null) throw new ArgumentNullException("account");
			if(dc == null) throw new ArgumentNullException("dc");
			// The as-casts yield null for a non-matching docflow, letting it fall through to the
			// next test; for example, a docflow implementing only IFssDC fails the Fns534 report
			// and PFR tests and is served by the FSS provider.
			var fns534ReportDc = dc as IFns534ReportDC;
			if(fns534ReportDc != null)
				return fns534ReportDCSignCertificateProvider.GetCertificate(account, fns534ReportDc);
			var pfrReportDc = dc as IPFRReportDC;
			if(pfrReportDc != null)
				return pfrReportDCSignCertificateProvider.GetCertificate(account, pfrReportDc);
			var fssDc = dc as IFssDC;
			if(fssDc != null)
				return fssDCSignCertificateProvider.GetCertificate(account, fssDc);
			var statReportDc = dc as IStatReportDC;
			if(statReportDc != null)
				return statReportDCSignCertificateProvider.GetCertificate(account, statReportDc);
			// ION docflows are matched only after the Fns534 report, PFR, FSS and statistics tests
			// fail, so the ION provider is used only for docflows of none of those kinds.
			var ionDc = dc as IFnsIonDC;
			if(ionDc != null)
				return fnsIonDCSignCertificateProvider.GetCertificate(account, ionDc);
			var fns534SubmissionDc = dc as IFns534SubmissionDC;
			if(fns534SubmissionDc != null)
				return fns534SubmissionDcSignCertificateProvider.GetCertificate(account, fns534SubmissionDc);
			// The SFR test runs last, so a docflow that also implements any earlier interface
			// never reaches the SFR provider.
			var sfrReportDc = dc as ISfrReportDC;
			if(sfrReportDc != null)
				return sfrReportDCSignCertificateProvider.GetCertificate(account, sfrReportDc);
			// Any docflow type not listed above is rejected rather than signed with a default
			// certificate.
			throw new ArgumentException($"Неподдерживаемый тип документооборота: '{dc.GetType()}'");
		}
	}
}
