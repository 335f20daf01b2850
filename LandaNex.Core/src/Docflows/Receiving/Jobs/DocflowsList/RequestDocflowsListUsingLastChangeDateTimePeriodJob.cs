/*
 * Defines a job that asks the server for docflows of one or more DC types whose last change falls
 * in an optional UTC date window. Each DC type becomes its own parameter set carrying the same
 * window. The injected tasks creator supplies the extra task types for each DC type. Two jobs
 * match only when the base comparison agrees and both the type arrays and the window bounds agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Tools.Enumerables;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList
{
    public class RequestDocflowsListUsingLastChangeDateTimePeriodJob : RequestDocflowsListJobBase
    {
        /// <summary>
        /// Single-type form: wraps dcType in a one-element array and builds the job name from the
        /// type's enum description.
        /// </summary>
        public RequestDocflowsListUsingLastChangeDateTimePeriodJob(
            [CanBeNull] IAccount account,
            [NotNull] IRequestDocflowsMetricsSender metricsSender,
            DCType dcType,
            DateTime? fromDate,
            DateTime? toDate,
            IDocflowListGettingJobTasksCreator tasksCreator)
            : this(
                account,
                "Запрос новых документов \"" + dcType.GetEnumDescription() + "\" на сервере",
                metricsSender,
                new[] {dcType},
                fromDate,
                toDate,
                tasksCreator)
        {
        }

        public RequestDocflowsListUsingLastChangeDateTimePeriodJob(
            [CanBeNull] IAccount account,
            [NotNull] string jobName,
            [NotNull] IRequestDocflowsMetricsSender metricsSender,
            [NotNull] DCType[] dcTypes,
            DateTime? fromDate,
            DateTime? toDate,
            [NotNull] IDocflowListGettingJobTasksCreator tasksCreator)
            : base(account, jobName, metricsSender)
        {
            this.dcTypes = dcTypes ?? throw new ArgumentNullException(nameof(dcTypes));
            this.fromDate = fromDate;
            this.toDate = toDate;
            this.tasksCreator = tasksCreator ?? throw new ArgumentNullException(nameof(tasksCreator));
        }

        /// <summary>
        /// HasSameParameters runs only after base.EqualsJob has returned true, because &amp;&amp;
        /// short-circuits, so the cast inside it is reached only in that case.
        /// </summary>
        public override bool EqualsJob(IJob job)
        {
            return base.EqualsJob(job)
                   && HasSameParameters(job);
        }

        public override RequestType RequestType
        {
            get { return RequestType.ForPeriod; }
        }

        protected override ICollection<RequestDocflowsListJobParameters> CreateParametersCollection()
        {
            // Builds one parameter set per entry in dcTypes, so a job built with {Fns, Pfr} yields
            // two sets sharing fromDate and toDate.
            return dcTypes.Select(CreateJobParameters).ToList();
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Distinct removes repeats only among the creator's types. A creator giving [A, B] for
            // one DC type and [A] for another adds A and B once, but a type already in the base
            // list is not checked against them.
            return base.GetTaskTypesInternal().Concat(dcTypes.SelectMany(tasksCreator.CreateFor).Distinct());
        }

        private RequestDocflowsListJobParameters CreateJobParameters(DCType dcType)
        {
            // Both timestamps are left null, so these parameters select by the last-change date
            // window alone.
            return new RequestDocflowsListJobParameters
                {
                    DCType = dcType,
                    LastChangeDateTimeUTCFrom = fromDate,
                    LastChangeDateTimeUTCTo = toDate,
                    TimestampFrom = null,
                    TimestampTo = null
                };
        }

        private bool HasSameParameters(IJob job)
        {
            var otherTypedJob = (RequestDocflowsListUsingLastChangeDateTimePeriodJob)job;
            // Nullable comparison: a null bound equals only null, so a job with an open toDate
            // differs from one with any fixed toDate.
            return EnumerableExtensions.SetEquals(dcTypes, otherTypedJob.dcTypes)
                   && fromDate == otherTypedJob.fromDate
                   && toDate == otherTypedJob.toDate;
        }

        private readonly DCType[] dcTypes;
        private readonly DateTime? fromDate;
        private readonly DateTime? toDate;
        private readonly IDocflowListGettingJobTasksCreator tasksCreator;
    }
}
