/*
 * Same shape as the PFR factories: an INHibernateService and PackageInfoDCGroup list in,
 * StatReportDCDescriptor list out.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Stat
{
	public interface IStatReportDCDescriptorFactory
	{
		List<StatReportDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups);
	}
}
