/*
 * Keeps PFR inspections and PFR organizations in step with outside data, and looks them up through
 * the query manager and NHibernate service inherited from SubjectManager. Inspections are synced
 * from a list of controlling units matched by code, or created on demand with an empty title.
 * Organizations are found by account and org id. Their chief certificates are registered with the
 * certificate manager before being attached to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class PFRSubjectManager : SubjectManager, IPFRSubjectManager
    {
        private readonly ICertificateManager certificateManager;

        public PFRSubjectManager(INHibernateService hibernateService, IQueryManager queryManager, ICertificateManager certificateManager)
            : base(hibernateService, queryManager)
        {
            this.certificateManager = certificateManager ?? throw new ArgumentNullException(nameof(certificateManager));
        }

        public void UpdatePfrInspections(IEnumerable<ControllingUnitDTO> upfrList)
        {
            if (upfrList == null)
            {
                throw new ArgumentNullException(nameof(upfrList));
            }
            // All stored inspections are loaded once, keyed by SubjectId, so each unit is matched
            // by its Code without another query.
            var currentPfrInspections = GetPfrInspections();
            foreach (var unit in upfrList)
            {
                PFRInspection pfrInspection = null;
                // A known code only gets its title replaced and an unknown code becomes a new
                // inspection; in both cases the inspection is saved.
                if (currentPfrInspections.TryGetValue(unit.Code, out pfrInspection))
                {
                    pfrInspection.SetTitle(unit.Name);
                }
                else
                {
                    pfrInspection = new PFRInspection(unit.Code, unit.Name);
                }
                Save(pfrInspection);
            }
        }

        public IDictionary<string, PFRInspection> GetPfrInspections()
        {
            var query = new SelectObjectListQuery(typeof(PFRInspection));
            // Loads every PFRInspection without a filter and keys the result by the inspection's
            // SubjectId.
            return queryManager.ExecuteQuery<PFRInspection>(query).ToDictionarySafely(inspection => inspection.SubjectId);
        }

        public PFRInspection GetPfrInspection(string upfrCode)
        {
            if (upfrCode == null)
            {
                throw new ArgumentNullException(nameof(upfrCode));
            }
            return Get<PFRInspection>(upfrCode);
        }

        public List<IPFROrganization> GetPfrOrganizations(Guid accountId)
        {
            var joinTable = new FromClause(typeof(PFROrganization));
            // PFROrganization is joined to Organization on Id, so the filter below can use the
            // account id stored on Organization.
            joinTable.AddJoinedTable(new Field(typeof(Organization), "Id"), new Field(typeof(PFROrganization), "Id"));
            var query = new SelectFieldsQuery(joinTable, typeof(PFROrganization));
            // Keeps only the PFR organizations whose base organization belongs to the given
            // account.
            query.WhereExpression = DbExpression.FieldExpression(Organization.AccountIdField, SqlOperator.Equal, accountId);
            return hibernateService.ExecuteQuery<IPFROrganization>(query);
        }

        public PFROrganization GetPfrOrganization(Guid id)
        {
            return hibernateService.Get<PFROrganization>(id);
        }

        public PFROrganization FindPfrOrganization(IAccount account, Guid orgId)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            var query = new SelectObjectListQuery(typeof(PFROrganization));
            // Both conditions must hold: the org id must match and the organization must belong to
            // the given account.
            query.WhereExpression = DbExpression.LogicExpression(
                LogicOperator.And,
                DbExpression.FieldExpression(PFROrganization.OrgIdField, SqlOperator.Equal, orgId),
                DbExpression.FieldExpression(PFROrganization.AccountIdField, SqlOperator.Equal, account.Id)
                );
            // More than one match throws with this message, and no match yields null.
            return queryManager.SingleOrDefault<PFROrganization>(query, $"Найдено более одной ПФР организации с orgId {orgId}");
        }

        public PFRInspection FindOrCreatePfrInspection(string inspectionId)
        {
            if (inspectionId == null)
            {
                throw new ArgumentNullException(nameof(inspectionId));
            }
            // When Find returns null for the id, a new inspection with an empty title is saved and
            // returned.
            return Find<PFRInspection>(inspectionId) ?? CreatePfrInspection(inspectionId, string.Empty);
        }

        public HashSet<string> GetUpfrCodes(IAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }
            // The set drops repeats, so two organizations that share a UPFR code give one entry.
            return new HashSet<string>(account.PfrOrganizations.GetAll(hibernateService).Select(org => org.UpfrCode));
        }

        public void UpdatePfrOrganization(IPFROrganization pfrOrganization, TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration.Organization organizationInformation)
        {
            if (pfrOrganization == null)
            {
                throw new ArgumentNullException(nameof(pfrOrganization));
            }
            if (organizationInformation == null)
            {
                throw new ArgumentNullException(nameof(organizationInformation));
            }
            var agreementData = organizationInformation.DataFromAgreement;
            // Without agreement data no certificate is registered, but the organization is still
            // updated and saved.
            if (agreementData != null)
            {
                certificateManager.AddCertificateIfNotExists(agreementData.ChiefCertificate);
            }
            pfrOrganization.Update(organizationInformation);
            Save(pfrOrganization);
        }

        public void ChangePfrOrganizationCertificate(IPFROrganization pfrOrganization, TelnoVik.GARLENOR.Cryptography.Certificate newChiefCertificate)
        {
            if (pfrOrganization == null)
            {
                throw new ArgumentNullException(nameof(pfrOrganization));
            }
            if (newChiefCertificate == null)
            {
                throw new ArgumentNullException(nameof(newChiefCertificate));
            }
            // The new certificate is registered first and then wrapped as the organization's chief
            // certificate; this method does not save the organization itself.
            certificateManager.AddCertificateIfNotExists(newChiefCertificate, false);
            pfrOrganization.ChiefCertificate = new Data.Certificate(newChiefCertificate);
        }

        private PFRInspection CreatePfrInspection(string inspectionId, string title)
        {
            // Saves at once, so FindOrCreatePfrInspection returns an inspection that is already
            // persisted.
            var pfrInspection = new PFRInspection(inspectionId, title);
            Save(pfrInspection);
            return pfrInspection;
        }
    }
}
