/*
 * Builds a list of FnsIonDCDescriptor from package info groups through an NHibernate service, with
 * the same shape as the FNS 534 and FSS factories.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
	public interface IFnsIonDCDescriptorFactory
	{
		List<FnsIonDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups);
	}
}
