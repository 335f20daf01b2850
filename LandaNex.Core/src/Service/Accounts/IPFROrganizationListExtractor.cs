/*
 * Extracts a non-null PFROrganizationList from an AccountDto, the type
 * IAccountDescription.PfrOrganizationList exposes.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IPFROrganizationListExtractor
    {
        [NotNull]
        PFROrganizationList Extract([NotNull] AccountDto accountDto);
    }
}
