/*
 * Resolves the signing certificate of an FNS 534 family circulation by dispatching on its concrete
 * type. Report, submission and ION circulations each have their own certificate provider, and
 * every provider is given the circulation's account. The provider's result is wrapped in a
 * Certificate so callers get one common ICertificate type. An unsupported circulation type raises
 * WrongDCTypeArgumentException.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public class SignCertificateFromDCExtractor : ISignCertificateFromDCExtractor
    {
        public SignCertificateFromDCExtractor([NotNull] ISignCertificateProvider<IFns534ReportDC> fns534ReportDCSignCertificateProvider,
                                              [NotNull] ISignCertificateProvider<IFns534SubmissionDC> fns534SubmissionCertificateProvider,
                                              [NotNull] ISignCertificateProvider<IFnsIonDC> fnsIonDCSignCertificateProvider)
        {
            this.fns534ReportDCSignCertificateProvider = fns534ReportDCSignCertificateProvider ?? throw new ArgumentNullException(nameof(fns534ReportDCSignCertificateProvider));
            this.fns534SubmissionCertificateProvider = fns534SubmissionCertificateProvider ?? throw new ArgumentNullException(nameof(fns534SubmissionCertificateProvider));
            this.fnsIonDCSignCertificateProvider = fnsIonDCSignCertificateProvider ?? throw new ArgumentNullException(nameof(fnsIonDCSignCertificateProvider));
        }

        public ICertificate ExtractFrom(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Cases are tested top to bottom, so a circulation implementing more than one of these
            // interfaces is handled by the first match: report before submission, and submission
            // before ION.
            switch (dc)
            {
            case IFns534ReportDC fns534ReportDC:
                // The provider receives the account and the circulation cast to its specific type.
                // Its return value goes straight to the Certificate constructor.
                return new Certificate(fns534ReportDCSignCertificateProvider.GetCertificate(dc.GetAccount(), fns534ReportDC));
            case IFns534SubmissionDC fns534SubmissionDC:
                return new Certificate(fns534SubmissionCertificateProvider.GetCertificate(dc.GetAccount(), fns534SubmissionDC));
            case IFnsIonDC fnsIonDC:
                return new Certificate(fnsIonDCSignCertificateProvider.GetCertificate(dc.GetAccount(), fnsIonDC));
            default:
                // Any other IFns534DC implementation reaches this branch and is rejected instead
                // of getting a default certificate.
                throw new WrongDCTypeArgumentException(dc);
            }
        }

        private readonly ISignCertificateProvider<IFns534ReportDC> fns534ReportDCSignCertificateProvider;
        private readonly ISignCertificateProvider<IFns534SubmissionDC> fns534SubmissionCertificateProvider;
        private readonly ISignCertificateProvider<IFnsIonDC> fnsIonDCSignCertificateProvider;
    }
}
