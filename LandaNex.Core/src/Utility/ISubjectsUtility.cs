/*
 * Declares fetching an organization by its Guid id, returned as the concrete Organization type.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface ISubjectsUtility
	{
        Organization GetOrganizationById(Guid id);
	}
}
