/*
 * Retrieves letter events for an account from the web service's "letterDCNews" log, groups them
 * into package info groups and filters them. The interval runs from the job's GetFrom for
 * LetterPackageInfo to its To, and the base is given settings.MaxNumberOfNewsInResponse. Each call
 * builds a new LetterLogPackagesFiltrator from the account's upfr codes, the settings, a fresh
 * BadTransactionSelector, the metrics sender and the descriptor factory.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
    /// <summary>
    /// Таск получение логов через новости.
    /// </summary>
    public class RetrieveLetterLogTask : RetrieveLogTaskChunked
    {
        /// <summary>
        /// A null descriptor factory throws ArgumentNullException; the other dependencies are
        /// stored as passed.
        /// </summary>
        public RetrieveLetterLogTask(
            IWebTransportFactory webTransportFactory,
            IPFRSubjectManager subjectManager,
            INHibernateService hibernateService,
            IKELiteCoreSettings settings,
            IFns705MetricsSender fns705MetricsSender,
            [NotNull] ILetterDCDescriptorFactory dcDescriptorsFactory)
            : base(settings.MaxNumberOfNewsInResponse)
        {
            this.webTransportFactory = webTransportFactory;
            this.subjectManager = subjectManager;
            this.hibernateService = hibernateService;
            this.settings = settings;
            this.fns705MetricsSender = fns705MetricsSender;
            this.dcDescriptorsFactory = dcDescriptorsFactory ?? throw new ArgumentNullException(nameof(dcDescriptorsFactory));
        }

        protected override PackageInfoList GetPackageInfoList(ILogJobBase logJob)
        {
            var account = logJob.GetAccount();
            var kewebService = webTransportFactory.CreateWebService(account);
            // The package type selects which last package time is used when the job resumes from
            // it.
            var startDate = logJob.GetFrom(account, typeof(LetterPackageInfo));
            var packageInfoDCGroups = CreateGroups(
                RequestLog(
                    kewebService,
                    "letterDCNews",
                    startDate,
                    logJob.To),
                dcEvent => new LetterPackageInfo(dcEvent));

            // Because the filtrator is built here, the upfr codes are fetched for the current
            // account on every call. Its metrics are submitted for this account's groups.
            return new PackageInfoList(new LetterLogPackagesFiltrator(subjectManager.GetUpfrCodes(account), settings, new BadTransactionSelector(), fns705MetricsSender, dcDescriptorsFactory)
                .Filter(hibernateService, account, packageInfoDCGroups));
        }


        private readonly IWebTransportFactory webTransportFactory;
        private readonly IPFRSubjectManager subjectManager;
        private readonly INHibernateService hibernateService;
        private readonly IKELiteCoreSettings settings;
        private readonly IFns705MetricsSender fns705MetricsSender;
        private readonly ILetterDCDescriptorFactory dcDescriptorsFactory;
    }
}
