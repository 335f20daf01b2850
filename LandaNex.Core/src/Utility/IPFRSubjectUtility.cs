/*
 * Declares listing all PFR inspections and finding the inspection that belongs to a PFR
 * organization.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IPFRSubjectUtility
	{
        ICollection<PFRInspection> GetPFRInspections();

        /// <summary>
        /// The organization argument is marked may-be-null.
        /// </summary>
        PFRInspection FindPFRInspection([CanBeNull] IPFROrganization organization);
	}
}
