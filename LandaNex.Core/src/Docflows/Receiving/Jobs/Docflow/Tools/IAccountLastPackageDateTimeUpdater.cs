/*
 * Updates an account's last package time from a docflow. It is told whether the job is a retry,
 * and it returns a bool result.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public interface IAccountLastPackageDateTimeUpdater
    {
        bool Update([NotNull] IAccount account, [NotNull] LandaNexDocflow docflow, bool isJobRetry);
    }
}
