/*
 * A DC job tied to a package. It carries the package info, an optional mark, and an optional
 * ExternPackage that callers can set, plus a check for whether this is the initial transaction.
 */
using JetBrains.Annotations;

using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

// ReSharper disable once CheckNamespace
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IRequestPackageJob : IDCJob, IJob
    {
        bool IsInitialTransaction();
        PackageInfo PackageInfo { get; }
        [CanBeNull]
        PackageMark PackageMark { get; }
        [CanBeNull]
        ExternPackage ExternPackage { get; set; }
    }
}
