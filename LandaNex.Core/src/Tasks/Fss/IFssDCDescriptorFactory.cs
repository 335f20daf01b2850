/*
 * Creates a list of FssDCDescriptor for a set of package info groups using the given NHibernate
 * service; the descriptor type comes from Tasks.Fns.Fss.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
	public interface IFssDCDescriptorFactory
	{
		List<FssDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups);
	}
}
