/*
 * Creates jobs that request a docflow, either from a bad docflow record or from an account and
 * docflow metadata. The account may be null in the second overload. Each job carries a metrics
 * event Guid.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation
{
    public interface IRequestLandaNexDocflowJobFactory
    {
        [NotNull]
        IJob CreateJob([NotNull] IBadDCInfo badDC, Guid metricsEventId);

        [NotNull]
        IJob CreateJob([CanBeNull] IAccount account, [NotNull] LandaNexDocflow docflowMetaData, Guid metricsEventId);
    }
}
