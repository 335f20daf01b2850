/*
 * Gives access to groups of documents that failed to load and re-queues the jobs that request
 * their packages again. Lookups and removal go straight to the injected bad DC utility. Every
 * retry first asks the technology detector whether the group's DC type was received through a
 * docflows list. If it was, one job from the job factory, tagged with the metrics event id, covers
 * the whole group. If not, one request job is built per bad transaction from its package info and
 * the group's account, and the metrics event id is not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class BadDCCore : IBadDCCore
    {
        /// <summary>
        /// All four dependencies are required; a null one throws ArgumentNullException here rather
        /// than on first use.
        /// </summary>
        public BadDCCore([NotNull] IBadDCUtility badDCUtility, [NotNull] IDocflowReceivingTechnologyDetector docflowReceivingTechnologyDetector, [NotNull] IRequestLandaNexDocflowJobFactory jobFactory, [NotNull] IJobQueueEditor jobQueueEditor)
        {
            this.badDCUtility = badDCUtility ?? throw new ArgumentNullException("badDCUtility");
            this.docflowReceivingTechnologyDetector = docflowReceivingTechnologyDetector ?? throw new ArgumentNullException("docflowReceivingTechnologyDetector");
            this.jobFactory = jobFactory ?? throw new ArgumentNullException("jobFactory");
            this.jobQueueEditor = jobQueueEditor ?? throw new ArgumentNullException("jobQueueEditor");
        }

        /// <summary>
        ///     Получение подходящих незагруженных документов
        /// </summary>
        public ICollection<BadDCInfo> GetSuitable()
        {
            return badDCUtility.GetSuitable();
        }

        /// <summary>
        ///     Открытие незагруженных документов по Id
        /// </summary>
        public BadDCInfo Find(Guid badDCInfoId)
        {
            return badDCUtility.Find(badDCInfoId);
        }

        /// <summary>
        ///     Открытие незагруженных документов по Id пакета
        /// </summary>
        public BadDCInfo FindByDCid(Guid dcId)
        {
            return badDCUtility.FindByDCid(dcId);
        }

        /// <summary>
        ///     Удаление незагруженных документов
        /// </summary>
        public void Remove(Guid badDCInfoId)
        {
            badDCUtility.Remove(badDCInfoId);
        }

        /// <summary>
        ///     Повторное создание задач на запрос пакета документов
        /// </summary>
        public void RetryRequestPackage(BadDCInfo badDCInfo, Guid metricsEventId)
        {
            // A null group throws here, before the detector reads its PackageInfoTypeMark.
            if (badDCInfo == null)
                throw new ArgumentNullException("badDCInfo");

            // When the type was not received via a docflows list, each transaction becomes its own
            // job and all of them are queued in one AddJobs call; an empty BadTransactionInfos
            // gives an empty list.
            if (!docflowReceivingTechnologyDetector.WasReceivedUsingDocflowsList(badDCInfo.PackageInfoTypeMark.DCType))
                jobQueueEditor.AddJobs(CreateRequestPackageJobs(badDCInfo));
            else
            {
                var job = jobFactory.CreateJob(badDCInfo, metricsEventId);

                jobQueueEditor.AddJob(job);
            }
        }

        /// <summary>
        ///     Повторное создание задач на запрос пакета документов
        /// </summary>
        public bool RetryRequestPackage(IBadTransactionInfo badTransactionInfo, Guid metricsEventId)
        {
            if (badTransactionInfo == null)
                throw new ArgumentNullException("badTransactionInfo");

            // The factory branch below passes the whole parent group, not just this transaction,
            // and in both branches the result is whatever AddJob reports.
            if (!docflowReceivingTechnologyDetector.WasReceivedUsingDocflowsList(badTransactionInfo.BadDcInfo.PackageInfoTypeMark.DCType))
                return jobQueueEditor.AddJob(CreateRequestPackageJob(badTransactionInfo));

            var job = jobFactory.CreateJob(badTransactionInfo.BadDcInfo, metricsEventId);

            return jobQueueEditor.AddJob(job);
        }

        /// <summary>
        /// Builds the same jobs as the retry methods but returns them without queuing, so the
        /// caller decides when to add them; an unknown id throws ApplicationException through
        /// GetBadDCInfo instead of returning null.
        /// </summary>
        public ICollection<IJob> CreateRequestPackageJobs(Guid badDCInfoId, Guid metricsEventId)
        {
            var badDCInfo = GetBadDCInfo(badDCInfoId);

            if (!docflowReceivingTechnologyDetector.WasReceivedUsingDocflowsList(badDCInfo.PackageInfoTypeMark.DCType))
                return CreateRequestPackageJobs(badDCInfo);

            return new[] { jobFactory.CreateJob(badDCInfo, metricsEventId) };
        }

        private BadDCInfo GetBadDCInfo(Guid badDCInfoId)
        {
            // When the utility gives null for the id, this turns it into an exception so callers
            // never go on with a null group.
            var badDCInfo = Find(badDCInfoId);
            if (badDCInfo == null)
                throw new ApplicationException(string.Format("Группа незагруженных документов с ID '{0}' не найдена.", badDCInfoId));
            return badDCInfo;
        }

        private ICollection<IJob> CreateRequestPackageJobs(BadDCInfo badDCInfo)
        {
            // ToList builds every job at once, so the returned collection is fixed and later
            // changes to BadTransactionInfos do not alter it.
            return badDCInfo
                .BadTransactionInfos
                .Select(CreateRequestPackageJob)
                .ToList();
        }

        private IJob CreateRequestPackageJob(IBadTransactionInfo badTransactionInfo)
        {
            // The account comes from the parent group, so all jobs built for one group share the
            // same account.
            var account = badTransactionInfo.BadDcInfo.Account;

            return badTransactionInfo.PackageInfo.CreateRequestJob(account, null);
        }

        private readonly IBadDCUtility badDCUtility;
        private readonly IDocflowReceivingTechnologyDetector docflowReceivingTechnologyDetector;
        private readonly IRequestLandaNexDocflowJobFactory jobFactory;
        private readonly IJobQueueEditor jobQueueEditor;
    }
}
