/*
 * Turns PackageInfoDCGroup lists into PfrLetterDCDescriptor lists with an INHibernateService;
 * unlike the PFR report factory, its parameters carry no nullability marks.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PfrLetters
{
	public interface IPfrLetterDCDescriptorFactory
	{
		List<PfrLetterDCDescriptor> Create(
            INHibernateService hibernateService,
            IList<PackageInfoDCGroup> packageInfoDcGroups
        );
	}
}
