/*
 * Declares picking FSS requisites from a dictionary keyed by organization Guid. It uses an id
 * string and an already found organization, either of which may be null, and the result may be
 * null too.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IWritableFssRequisitesExtractor
    {
        [CanBeNull]
        OrganizationFssRequisites Extract(
            [CanBeNull] string organizationIdString,
            [CanBeNull] IOrganization foundOrganization,
            [NotNull] IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites);
    }
}
