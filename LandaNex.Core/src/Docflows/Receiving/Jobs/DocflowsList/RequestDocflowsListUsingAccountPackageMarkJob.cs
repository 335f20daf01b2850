/*
 * Requests docflows changed since the account's last package mark, for one or more DC types. Each
 * DC type becomes a parameter entry whose lower change bound is that account's stored last package
 * date for the type, passed through the date-time converter, with every other bound left open.
 * Besides the base list request task, the job runs the tasks the task creator returns for its DC
 * types, each task type listed once. Two such jobs count as the same when the base check passes
 * and their DC type arrays match.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Enumerables;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList
{
    public class RequestDocflowsListUsingAccountPackageMarkJob : RequestDocflowsListJobBase
    {
        /// <summary>
        /// Wraps the single DC type into an array and builds the job name from that type's enum
        /// description.
        /// </summary>
        public RequestDocflowsListUsingAccountPackageMarkJob(
            [CanBeNull] IAccount account,
            [NotNull] IRequestDocflowsMetricsSender metricsSender,
            DCType dcType,
            [NotNull] IAccountPackageMarkService accountPackageMarkService,
            IDocflowListGettingJobTasksCreator tasksCreator,
            [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter)
            : this(account, "Запрос новых документов \"" + dcType.GetEnumDescription() + "\" на сервере", metricsSender,
                   new[] { dcType }, accountPackageMarkService, tasksCreator, accountPackageMarkDateTimeConverter)
        {
        }

        /// <summary>
        /// The base constructor runs first, so a null jobName or metricsSender throws before the
        /// checks below.
        /// </summary>
        public RequestDocflowsListUsingAccountPackageMarkJob(
            [CanBeNull] IAccount account,
            [NotNull] string jobName,
            [NotNull] IRequestDocflowsMetricsSender metricsSender,
            [NotNull] DCType[] dcTypes,
            [NotNull] IAccountPackageMarkService accountPackageMarkService,
            [NotNull] IDocflowListGettingJobTasksCreator tasksCreator,
            [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter)
            : base(account, jobName, metricsSender)
        {
            if (dcTypes == null)
                throw new System.ArgumentNullException("dcTypes");
            if (accountPackageMarkService == null)
                throw new System.ArgumentNullException("accountPackageMarkService");
            if (tasksCreator == null)
                throw new System.ArgumentNullException("tasksCreator");
            if (accountPackageMarkDateTimeConverter == null)
                throw new System.ArgumentNullException("accountPackageMarkDateTimeConverter");

            this.dcTypes = dcTypes;
            this.accountPackageMarkService = accountPackageMarkService;
            this.tasksCreator = tasksCreator;
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter;
        }

        public override bool EqualsJob(IJob job)
        {
            return base.EqualsJob(job) && HasSameParameters(job);
        }

        /// <summary>
        /// Sent to metrics as the request type of every event this job submits.
        /// </summary>
        public override RequestType RequestType
        {
            get { return RequestType.FromMark; }
        }

        /// <summary>
        /// Called once by the base ParametersCollection getter. The package mark is read at that
        /// moment, so a later change to the mark does not alter an existing job's parameters.
        /// </summary>
        protected override ICollection<RequestDocflowsListJobParameters> CreateParametersCollection()
        {
            return dcTypes.Select(CreateJobParameters).ToList();
        }

        /// <summary>
        /// With DC types A and B whose task types are T1, T2 and T2, T3, the result is
        /// RequestDocflowsListTask, T1, T2, T3. Distinct applies only to the creator's types.
        /// </summary>
        protected override IEnumerable<System.Type> GetTaskTypesInternal()
        {
            return base.GetTaskTypesInternal().Concat(dcTypes.SelectMany(tasksCreator.CreateFor).Distinct());
        }

        private RequestDocflowsListJobParameters CreateJobParameters(DCType dcType)
        {
            // LastChangeDateTimeUTCTo and both timestamps stay null, so the request has only a
            // lower change bound.
            return new RequestDocflowsListJobParameters
                {
                    DCType = dcType,
                    LastChangeDateTimeUTCFrom = accountPackageMarkDateTimeConverter.Convert(accountPackageMarkService.GetLastPackageDateTime(GetAccount(), dcType)),
                    LastChangeDateTimeUTCTo = null,
                    TimestampFrom = null,
                    TimestampTo = null
                };
        }

        /// <summary>
        /// Runs only after base.EqualsJob succeeded, because &amp;&amp; short-circuits. The cast
        /// throws InvalidCastException if the other job is not of this type. Only the DC type
        /// arrays are compared, not the package marks.
        /// </summary>
        private bool HasSameParameters(IJob job)
        {
            var requestDocflowsListJob = (RequestDocflowsListUsingAccountPackageMarkJob)job;
            return EnumerableExtensions.SetEquals(dcTypes, requestDocflowsListJob.dcTypes);
        }

        /// <summary>
        /// Each element yields one parameter entry and one set of extra task types.
        /// </summary>
        private readonly DCType[] dcTypes;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IDocflowListGettingJobTasksCreator tasksCreator;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
    }
}
