/*
 * Wraps the reg-number lookup of the organization selector so that ordinary lookup failures can be
 * turned into a null result on request.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Pfr
{
    public class PfrOrganizationGetter : IPfrOrganizationGetter
    {
        public PfrOrganizationGetter([NotNull] IPfrOrganizationSelector organizationSelector)
        {
            this.organizationSelector = organizationSelector ?? throw new ArgumentNullException(nameof(organizationSelector));
        }

        public IPFROrganization TryGetPfrOrganization(string regNumber, bool needThrowException)
        {
            if (regNumber == null)
                throw new ArgumentNullException(nameof(regNumber));
            // NoSuitableAccountException and OrganizationBlockedException are always rethrown. Any
            // other exception is swallowed into null only when needThrowException is false;
            // otherwise the filter fails and the exception propagates unchanged. The regNumber
            // null check sits outside the try, so it always throws.
            try
            {
                return organizationSelector.GetPfrOrganizationFor(regNumber);
            }
            catch (NoSuitableAccountException)
            {
                throw;
            }
            catch (OrganizationBlockedException)
            {
                throw;
            }
            catch when (!needThrowException)
            {
                return null;
            }
        }

        private readonly IPfrOrganizationSelector organizationSelector;
    }
}
