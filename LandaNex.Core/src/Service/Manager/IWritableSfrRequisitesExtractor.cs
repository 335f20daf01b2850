/*
 * Declares picking SFR requisites from a dictionary keyed by organization Guid, using an id string
 * that may be null. The result may also be null.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IWritableSfrRequisitesExtractor
    {
        [CanBeNull]
        OrganizationSfrRequisites Extract(
            [CanBeNull] string organizationIdString,
            [NotNull] IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites);
    }
}
