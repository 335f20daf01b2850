/*
 * Holds DCDescriptor-typed entries by DC id; Init receives an INHibernateService and the package
 * groups, and FindDescriptor may return null.
 */
using JetBrains.Annotations;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public interface IDCDescriptorsDictionary<TDCDescriptor> where TDCDescriptor : DCDescriptor
    {
        void Init(INHibernateService hibernateService, System.Collections.Generic.IList<PackageInfoDCGroup> packageInfoDcGroups);

        [CanBeNull]
        TDCDescriptor FindDescriptor(System.Guid dcId);
    }
}
