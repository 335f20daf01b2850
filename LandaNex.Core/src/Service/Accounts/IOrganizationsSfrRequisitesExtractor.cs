/*
 * Maps an AccountDto with organizations to SFR requisites keyed by Guid; the dictionary is never
 * null.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IOrganizationsSfrRequisitesExtractor
    {
        [NotNull]
        IDictionary<Guid, OrganizationSfrRequisites> Extract([NotNull] AccountDto accountDtoWithOrgs);
    }
}
