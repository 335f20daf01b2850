/*
 * Builds a PFR registration Organization from an OrganizationDto; neither the input nor the result
 * may be null.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IPFROrganizationCreator
    {
        [NotNull]
        Organization Create([NotNull] OrganizationDto org);
    }
}
