/*
 * Indexes the organizations of all accounts once, in Create, into three dictionaries: FNS
 * organizations by their InnKppInnFl string and by InnKpp, and PFR organizations by InnKpp.
 * Lookups then match an organization to its counterpart through equal InnKpp keys. An InnKpp
 * shared by more than one organization of the same kind maps to null, so a lookup for it returns
 * null rather than picking one.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    public class OrganizationsStorage : IOrganizationsStorage, IOrganizationAccordance
    {
        /// <summary>
        /// The first organization wins for each InnKppInnFl value; organizations whose value is
        /// null are left out.
        /// </summary>
        private readonly IDictionary<string, IOrganization> subjectIdOrgDictionary = new Dictionary<string, IOrganization>();
        private readonly IDictionary<InnKpp, IOrganization> orgDictionary = new Dictionary<InnKpp, IOrganization>();
        private readonly IDictionary<InnKpp, IPFROrganization> pfrOrgDictionary = new Dictionary<InnKpp, IPFROrganization>();

        private OrganizationsStorage()
        {
        }

        #region IOrganizationAccordance

        public IPFROrganization FindPfrOrganization(IOrganization organization)
        {
            IPFROrganization pfrOrganization;
            // A missing key leaves pfrOrganization null, and that null is returned.
            pfrOrgDictionary.TryGetValue(organization.GetInnKpp(), out pfrOrganization);
            return pfrOrganization;
        }

        #endregion

        #region IOrganizationsStorage

        public IOrganization FindOrganization(IPFROrganization pfrOrganization)
        {
            IOrganization organization;
            orgDictionary.TryGetValue(pfrOrganization.GetInnKpp(), out organization);
            return organization;
        }

        public IOrganization FindOrganization(string subjectId)
        {
            IOrganization organization;
            subjectIdOrgDictionary.TryGetValue(subjectId, out organization);
            return organization;
        }

        #endregion

        [NotNull]
        public static OrganizationsStorage Create([NotNull] IAccountCore accountCore)
        {
            var accordance = new OrganizationsStorage();
            // The constructor is private, so this is the only way to fill the dictionaries, and no
            // method here changes them afterwards.
            accountCore.GetAllAccounts().ForEach(account =>
            {
                account.FnsOrganizations.ForEach(org =>
                {
                    string innKpp = org.InnKppInnFl;
                    if (innKpp != null && !accordance.subjectIdOrgDictionary.ContainsKey(innKpp))
                        accordance.subjectIdOrgDictionary.Add(innKpp, org);
                    AddOrg2Storage(org, accordance.orgDictionary);
                });
                account.PfrOrganizations.ForEach(pfrOrg => AddOrg2Storage(pfrOrg, accordance.pfrOrgDictionary));
            });
            return accordance;
        }

        private static void AddOrg2Storage<TOrganization>(TOrganization org, IDictionary<InnKpp, TOrganization> orgsDict)
            where TOrganization : class, IOrganization
        {
            InnKpp key = org.GetInnKpp();
            // A second organization with the same InnKpp sets the entry to null, and later ones
            // leave it null because the key still exists. For example, two accounts listing
            // organizations with the same InnKpp make lookups on that key return null.
            if (orgsDict.ContainsKey(key))
                orgsDict[key] = null;
            else
                orgsDict.Add(key, org);
        }
    }
}
