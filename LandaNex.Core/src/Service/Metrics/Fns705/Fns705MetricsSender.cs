/*
 * Reports metrics about FNS 705 package processing through IMetricsSender's fluent event builder.
 * Request-related events go to the System topic, with the account identified by a key built from
 * the portal user, abonent and user ids. SubmitDCsCountMetrics sends counts of stored circulations
 * and of bad circulation records, for reports and for letters, to the Statistics topic. Each
 * Submit method builds its events and sends them immediately; the bad count opens its own session
 * container on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using static TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using Action = TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.MetricsConstant.Event.Action;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705
{
    public class Fns705MetricsSender : IFns705MetricsSender
    {
        [NotNull]
        private readonly IMetricsSender metricsSender;

        [NotNull]
        private readonly ISessionContainerFactory sessionContainerFactory;

        [NotNull]
        private readonly IDCUtility dcUtility;

        public Fns705MetricsSender([NotNull] IMetricsSender metricsSender, [NotNull] ISessionContainerFactory sessionContainerFactory, [NotNull] IDCUtility dcUtility)
        {
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.sessionContainerFactory = sessionContainerFactory ?? throw new ArgumentNullException(nameof(sessionContainerFactory));
            this.dcUtility = dcUtility ?? throw new ArgumentNullException(nameof(dcUtility));
        }

        /// <summary>
        /// Sends group and package counts both before and after filtering so the effect of
        /// filtering can be compared. Package counts flatten every group's PackageInfos and skip
        /// null entries. Example: groups holding [a, null] and [b] give 2 groups and 2 packages.
        /// </summary>
        public void SubmitRequestNewsMetrics(Category category, IServerAccount account, ICollection<PackageInfoDCGroup> beforeFiltering, ICollection<PackageInfoDCGroup> afterFiltering)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(beforeFiltering == null)
                throw new ArgumentNullException(nameof(beforeFiltering));
            if(afterFiltering == null)
                throw new ArgumentNullException(nameof(afterFiltering));
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(category, Action.RequestNews)
                         .WithVariables(
                                        new Dictionary<string, VariableValue>
                                            {
                                                {"Account", GetAccountKey(account)},
                                                {"PackageGroupsCountBeforeFiltering", beforeFiltering.Count},
                                                {"PackageGroupsCountAfterFiltering", afterFiltering.Count},
                                                {"PackagesCountBeforeFiltering", beforeFiltering.SelectMany(x => x.PackageInfos).Count(x => x != null)},
                                                {"PackagesCountAfterFiltering", afterFiltering.SelectMany(x => x.PackageInfos).Count(x => x != null)},
                                            })
                         .Send();
        }

        /// <summary>
        /// A job count of zero sends nothing; any other value, including a negative one, is sent as
        /// is.
        /// </summary>
        public void SubmitPackageRequestJobsCountMetrics(Category category, IServerAccount account, int jobsCount)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            if(jobsCount == 0)
                return;
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(category, Action.CreateRequestPackageJobs)
                         .WithVariables(
                                        new Dictionary<string, VariableValue>
                                            {
                                                {"Account", GetAccountKey(account)},
                                                {"RequestPackageJobsCount", jobsCount},
                                            })
                         .Send();
        }

        /// <summary>
        /// The attempt flag is sent as bool.ToString(), so it appears as "True" or "False". The
        /// exception defaults to null and is handed to ToMetricsString unchanged.
        /// </summary>
        public void SubmitPackageRequestMetrics(Category category, IServerAccount account, bool nextPackageRequestAttempt, Exception exception = null)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));
            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.System)
                         .WithEventPath(category, Action.RequestPackage)
                         .WithVariables(
                                        new Dictionary<string, VariableValue>
                                            {
                                                {"Account", GetAccountKey(account)},
                                                {"NextPackageRequestAttempt", nextPackageRequestAttempt.ToString()},
                                                {"PackageRequestException", exception.ToMetricsString()},
                                            })
                         .Send();
        }

        /// <summary>
        /// Emits two Statistics events. The first covers Fns circulations of class MNSReportDC and
        /// the second covers Letter circulations of class LetterDC, each paired with its package
        /// info type mark.
        /// </summary>
        public void SubmitDCsCountMetrics()
        {
            SubmitDCsCount(Category.Fns705Reports, DCType.Fns, typeof(MNSReportDC), PackageInfoTypeMark.MNSPackageInfoMark);
            SubmitDCsCount(Category.Fns705Letters, DCType.Letter, typeof(Data.DocumentCirculations.Letter.LetterDC), PackageInfoTypeMark.LetterPackageInfoMark);
        }

        /// <summary>
        /// The good count comes from dcUtility, restricted to rows whose class is dcClass within
        /// the DC hierarchy. The bad count comes from the bad DC info manager for the matching
        /// package info type mark. Both counts are read before the event is built, so a failing
        /// count sends no event.
        /// </summary>
        private void SubmitDCsCount(Category category, DCType dcType, Type dcClass, PackageInfoTypeMark packageInfoTypeMark)
        {
            var goodDCsCount = dcUtility.CountDCs(dcType, DbExpression.ClassRestrictionExpression(typeof(DC), dcClass));
            var badDCsCount = GetBadDCsCount(packageInfoTypeMark);

            metricsSender.Event
                         .WithTopicKey(MetricsConstant.Topic.Statistics)
                         .WithEventPath(category, Action.None)
                         .WithVariables(
                                        new Dictionary<string, VariableValue>
                                            {
                                                {"GoodDCsCount", goodDCsCount},
                                                {"BadDCsCount", badDCsCount},
                                            })
                         .Send();
        }

        /// <summary>
        /// The using block disposes the session container right after Count returns, so each call
        /// opens and releases its own session.
        /// </summary>
        private long GetBadDCsCount(PackageInfoTypeMark packageInfoTypeMark)
        {
            using(var sessionContainer = sessionContainerFactory.GetSessionContainer())
                return sessionContainer.Get<IBadDCInfoManager>().Count(packageInfoTypeMark);
        }

        /// <summary>
        /// Joins the three ids with hyphens in portal user, abonent, user order. For example, if
        /// ToNumericString gives "10", "20" and "30", the key is "10-20-30".
        /// </summary>
        private string GetAccountKey(IServerAccount account)
        {
            return account.PortalUserId.ToNumericString() + "-" + account.AbonentId.ToNumericString() + "-" + account.UserId.ToNumericString();
        }
    }
}
