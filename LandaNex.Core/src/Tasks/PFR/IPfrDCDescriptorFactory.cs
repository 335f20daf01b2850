/*
 * Builds PfrReportDCDescriptor items from PackageInfoDCGroup lists through an INHibernateService,
 * and both arguments are marked non-null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
	public interface IPfrDCDescriptorFactory
	{
		List<PfrReportDCDescriptor> Create([NotNull] INHibernateService hibernateService, [NotNull] IList<PackageInfoDCGroup> packageInfoDcGroups);
	}
}
