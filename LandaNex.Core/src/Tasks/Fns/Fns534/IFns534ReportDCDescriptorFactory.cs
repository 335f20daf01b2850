/*
 * Builds FNS 534 report descriptors for grouped package infos through the given NHibernate
 * service; the existence checker receives this Create method.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
	public interface IFns534ReportDCDescriptorFactory
	{
		List<Fns534ReportDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups);
	}
}
