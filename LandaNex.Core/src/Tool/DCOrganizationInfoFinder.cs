/*
 * Finds an id and title for a document circulation's organization, trying sources in a fixed order
 * and returning the first hit. The order is: the PFR organization, the account's head
 * organization, then the FNS organization. Returns null when none applies or dc is null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool {
    public class DCOrganizationInfoFinder : IDCOrganizationInfoFinder {
        /// <summary>
        /// The default lookup asks the account itself; the other constructor lets callers
        /// substitute it.
        /// </summary>
        public DCOrganizationInfoFinder()
            : this((account) => account.FindHeadOrganization()) {
        }

        public DCOrganizationInfoFinder(Func<IAccount, IOrganization> findHeadOrganization) {
            this.findHeadOrganization = findHeadOrganization;
        }

        public OrganizationIdInfo GetOrganizationIdInfo(IDC dc) {
            var pfrDc = dc as IPfrDC;
            if(pfrDc != null) {
                var pfrOrganization = pfrDc.PfrOrganization;
                if(pfrOrganization != null) {
                    // Only the first registration number is used. With no numbers, a non-empty
                    // title alone still counts, leaving Id null.
                    if(pfrOrganization.RegNumbers.Length > 0) {
                        return new OrganizationIdInfo(pfrOrganization.RegNumbers[0], pfrOrganization.Title);
                    }
                    if(!string.IsNullOrEmpty(pfrOrganization.Title)) {
                        return new OrganizationIdInfo(null, pfrOrganization.Title);
                    }
                }
            }
            if (dc != null && dc.Account != null)
            {
                var account = dc.Account;
                // Once a head organization is found, the FNS organization is never consulted.
                var headOrganization = findHeadOrganization(account);
                if (headOrganization != null)
                {
                    return new OrganizationIdInfo(headOrganization.GetInnKpp().ToString(), headOrganization.Title);
                }
            }
            var fnsDc = dc as IFnsDC;
            if (fnsDc != null)
            {
                var organization = fnsDc.Organization;
                if (organization != null)
                {
                    return new OrganizationIdInfo(organization.GetInnKpp().ToString(), organization.Title);
                }
            }
            return null;
        }

        private readonly Func<IAccount, IOrganization> findHeadOrganization;
    }

    public class OrganizationIdInfo {
        public OrganizationIdInfo(string id, string title) {
            Id = id;
            Title = title;
        }

        public override string ToString() {
            // Title comes first and Id second.
            return TextHelper.Join(", ", Title, Id);
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
    }
}
