/*
 * Defines the job that sends a dc's ION request to the inspection. The job runs, in order, the
 * shared pre-send tasks, an access-rights check on the dc, the request send task and then the base
 * class tasks. An access-rights exception ends the job rather than leading to a retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.JobContinuationCapability;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    internal class SendFnsIonRequestJob : SendFnsIonRequestJobBase
    {
        /// <summary>
        /// Chains to the two-argument constructor with a null job manager.
        /// </summary>
        public SendFnsIonRequestJob([NotNull] IFnsIonDC dc) : this(dc, null)
        {
        }

        /// <summary>
        /// The job manager may be null and is passed to the base class as given.
        /// </summary>
        public SendFnsIonRequestJob([NotNull] IFnsIonDC dc, [CanBeNull] IJobManager jobManager) : base(dc, jobManager)
        {
        }

        /// <summary>
        /// Only NHibernate uses this constructor, to rebuild a stored job before its state is
        /// loaded.
        /// </summary>
        [OnlyForNHibernate] protected SendFnsIonRequestJob() : base()
        {
        }

        public override string Text()
        {
            // The job's fixed, user-facing description.
            return "Отправка запроса ИОН в инспекцию";
        }

        public override IJobContinuationCapability GetJobContinuationCapability()
        {
            // Access-rights failures stop the job instead of repeating it.
            return new NoRepeatForExceptionContinuationCapability<IAccessRightsException>();
        }

        protected override IEnumerable<Type> GetTaskTypesInternal()
        {
            // Order matters: the common pre-send tasks run first, then the access-rights check,
            // then the send, then the base tasks.
            return SendDCJobMixin.GetBeforeSendDCTasks(this)
                                   .Concat(new[] {typeof(VerifySendAccessRightsTask<IFnsIonDC>), typeof(SendFnsIonRequestTask)})
                                   .Concat(base.GetTaskTypesInternal());
        }
    }
}
