/*
 * Creates request-package jobs from a PackageInfoList and inserts them; a delegate maps an account
 * and a Type to a start DateTime, while toDateTime is passed directly.
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public interface IPackagesHelper
    {
        void CreateRequestPackageJobsAndInsert(PackageInfoList packageInfoList, Func<IAccount, Type, DateTime> fromDelegate, DateTime toDateTime, IAccount account, IJob job);
    }
}
