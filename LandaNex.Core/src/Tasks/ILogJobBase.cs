/*
 * A job over a package list whose start date is requested per account and package type, while its
 * end date is optional.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface ILogJobBase : IJob
    {
        DateTime GetFrom(IAccount account, Type packageType);
        DateTime? To { get; }
        PackageInfoList PackageInfoList { get; }
    }
}
