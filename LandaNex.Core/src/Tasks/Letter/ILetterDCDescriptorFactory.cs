/*
 * Builds a list of LetterDCDescriptor from package info groups through an NHibernate service,
 * matching the other descriptor factories' signature.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Letter
{
	public interface ILetterDCDescriptorFactory
	{
		List<LetterDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups);
	}
}
