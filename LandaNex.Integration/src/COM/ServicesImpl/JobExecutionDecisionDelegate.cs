/*
 * Callback given a job and its exception that returns a string decision. Unlike
 * AfterJobExecutionDelegate, the exception here is marked NotNull.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    public delegate string JobExecutionDecisionDelegate([NotNull] IJobDescriptor currentJob, [NotNull] Exception exception);
}
