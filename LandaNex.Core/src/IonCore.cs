/*
 * Supplies the Ion docflow variant of DCCore: it builds Ion docflows from files and, through its
 * overrides, produces the concrete jobs for checking, sending and fetching docflow lists for an
 * account. The constructor hands the job queue editor and DCType.Ion to the base and keeps the
 * other services, which are only read afterwards to build new job objects. Account-package-mark
 * jobs use the additional-list task creator, whole-log jobs use the empty-list creator, and period
 * requests use the request-specific creator. Printed-form requests and plain log requests throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.TaskCreators;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    /// <summary>
    /// Every field is readonly and assigned only in the constructor, and each override just creates
    /// a new job from its arguments and those fields.
    /// </summary>
    [InstanceIsThreadSafe]
    public class IonCore : DCCore, IIonCore
    {
        /// <summary>
        /// Every dependency except jobQueueEditor is null-checked here in declaration order, and an
        /// ArgumentNullException names the first null one found; jobQueueEditor goes straight to
        /// the base along with DCType.Ion.
        /// </summary>
        public IonCore([NotNull] IJobQueueEditor jobQueueEditor,
                       [NotNull] IDCCreator dcCreator,
                       [NotNull] IRequestDocflowsMetricsSender metricsSender,
                       [NotNull] IAccountPackageMarkService accountPackageMarkService,
                       [NotNull] IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator,
                       [NotNull] IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator, 
                       [NotNull] IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest,
                       [NotNull] IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter)
            : base(jobQueueEditor, DCType.Ion)
        {
            this.dcCreator = dcCreator ?? throw new ArgumentNullException(nameof(dcCreator));
            this.metricsSender = metricsSender ?? throw new ArgumentNullException(nameof(metricsSender));
            this.accountPackageMarkService = accountPackageMarkService ?? throw new ArgumentNullException(nameof(accountPackageMarkService));
            this.additionalDocflowListGettingJobTasksCreator = additionalDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreator));
            this.emptyDocflowListGettingJobTasksCreator = emptyDocflowListGettingJobTasksCreator ?? throw new ArgumentNullException(nameof(emptyDocflowListGettingJobTasksCreator));
            this.additionalDocflowListGettingJobTasksCreatorForRequest = additionalDocflowListGettingJobTasksCreatorForRequest ?? throw new ArgumentNullException(nameof(additionalDocflowListGettingJobTasksCreatorForRequest));
            this.accountPackageMarkDateTimeConverter = accountPackageMarkDateTimeConverter ?? throw new ArgumentNullException(nameof(accountPackageMarkDateTimeConverter));
        }

        /// <summary>
        /// Exceptions from CreateIon are returned inside the result rather than thrown to the
        /// caller.
        /// </summary>
        public DCCreationResult<IFnsIonDC> CreateDCFromFile(string filename)
        {
            // Declared outside the try so the catch can pass it; if CreateIon throws, the
            // assignment never happens and the result carries null plus the exception.
            IFnsIonDC dc = null;
            try
            {
                dc = dcCreator.CreateIon(filename);
                return new DCCreationResult<IFnsIonDC>(dc, null);
            }
            catch(Exception ex)
            {
                return new DCCreationResult<IFnsIonDC>(dc, ex);
            }
        }

        protected override Job GetCheckJob(IDC dc)
        {
            return new CheckIonRequestJob((IFnsIonDC) dc);
        }

        /// <summary>
        /// ignoreCheckErrors does not change the job here, and dc must be a FnsIonDC itself, since
        /// the cast to that class throws InvalidCastException for any other IFnsIonDC
        /// implementation.
        /// </summary>
        protected override Job GetSendJob(IDC dc, bool ignoreCheckErrors)
        {
            return new SendFnsIonRequestJob((FnsIonDC) dc);
        }

        /// <summary>
        /// Ion docflows have no printed-form request jobs, so asking for them throws.
        /// </summary>
        protected override IEnumerable<Job> GetRequestPrintedFormJobs(IDC dc)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Incremental list fetch keyed on the account package mark, passing the mark service and
        /// its date-time converter along with the additional-list task creator.
        /// </summary>
        protected override Job CreateRetrieveLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingAccountPackageMarkJob(account, metricsSender, DCType, accountPackageMarkService, additionalDocflowListGettingJobTasksCreator, accountPackageMarkDateTimeConverter);
        }

        /// <summary>
        /// Passes null for both period bounds and uses the empty-list task creator, unlike the
        /// period request below.
        /// </summary>
        protected override Job CreateRetrieveAllLogJob(IAccount account)
        {
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, null, null, emptyDocflowListGettingJobTasksCreator);
        }

        protected override IJob CreateRequestLogJob(IAccount account)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Same job type as the whole-log fetch, but bounded by from and to and using the creator
        /// meant for explicit requests.
        /// </summary>
        protected override IJob CreateRequestLogJobForPeriod(IAccount account, DateTime @from, DateTime to)
        {
            return new RequestDocflowsListUsingLastChangeDateTimePeriodJob(account, metricsSender, DCType, from, to, additionalDocflowListGettingJobTasksCreatorForRequest);
        }

        private readonly IDCCreator dcCreator;
        private readonly IRequestDocflowsMetricsSender metricsSender;
        private readonly IAccountPackageMarkService accountPackageMarkService;
        private readonly IAdditionalDocflowListGettingJobTasksCreator additionalDocflowListGettingJobTasksCreator;
        private readonly IEmptyDocflowListGettingJobTasksCreator emptyDocflowListGettingJobTasksCreator;
        private readonly IAdditionalDocflowListGettingJobTasksCreatorForRequest additionalDocflowListGettingJobTasksCreatorForRequest;
        private readonly IAccountPackageMarkDateTimeConverter accountPackageMarkDateTimeConverter;
    }
}
