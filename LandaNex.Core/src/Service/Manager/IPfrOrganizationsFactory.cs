/*
 * Declares building Pfr organizations for an account. One can be built from OrganizationInfo,
 * where both the input and the result may be null. A non-null list can be built from a
 * PFROrganizationList that may itself be null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.AbonentsService.Organizatons;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IPfrOrganizationsFactory
    {
        [CanBeNull]
        IPFROrganization Create([NotNull] IAccount account, [CanBeNull] OrganizationInfo organizationInformation);

        [NotNull]
        IList<IPFROrganization> Create([NotNull] IAccount account,
                                       [CanBeNull] PFROrganizationList pfrOrganizationList);
    }
}
