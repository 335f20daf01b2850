/*
 * Builds PFR organization records for an account from abonents-service organization data, merging
 * them into existing database records. A single OrganizationInfo is validated, converted to an
 * Organization and matched to a stored record by account and organization id. A list is matched
 * against all of the account's stored records, loaded once into a dictionary. A matching stored
 * record is updated in place through UpdatePfrOrganization and returned. Without a match, a new
 * one is created from the converted data and then updated the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using KE.API.AbonentsService.Organizatons;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using DataFromAgreement = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration.DataFromAgreement;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class PfrOrganizationsFactory : IPfrOrganizationsFactory
	{
		public PfrOrganizationsFactory(IPFRSubjectManager pfrSubjectManager)
		{
			if (pfrSubjectManager == null)
				throw new ArgumentNullException("pfrSubjectManager");
			this.pfrSubjectManager = pfrSubjectManager;
		}

		public IPFROrganization Create(IAccount account, OrganizationInfo organizationInformation)
		{
			if (account == null)
				throw new ArgumentNullException("account");
			// Null input returns null here, while a null list below returns an empty list; a null
			// account throws in both.
			if (organizationInformation == null)
				return null;
			var sourcePfrOrganization = Convert(organizationInformation);
			var targetPfrOrganization = pfrSubjectManager.FindPfrOrganization(account, sourcePfrOrganization.OrganizationId);
			return Create(account, sourcePfrOrganization, targetPfrOrganization);
		}

		public IList<IPFROrganization> Create(IAccount account, PFROrganizationList pfrOrganizationList)
		{
			if (account == null)
				throw new ArgumentNullException("account");
			if (pfrOrganizationList == null)
				return new List<IPFROrganization>();
			var pfrOrganizationsFromDB = GetPfrOrganizationsFromDB(account);
			return Create(account, pfrOrganizationList, pfrOrganizationsFromDB);
		}

		private IDictionary<Guid, IPFROrganization> GetPfrOrganizationsFromDB(IAccount account)
		{
			// Records with an empty organization id are dropped, so they cannot match incoming
			// entries through the empty Guid.
			return pfrSubjectManager.GetPfrOrganizations(account.Id)
				.Where(o => o.OrganizationId != Guid.Empty)
				.ToDictionarySafely(organization => organization.OrganizationId);
		}

		private IList<IPFROrganization> Create(IAccount account, PFROrganizationList pfrOrganizationList, IDictionary<Guid, IPFROrganization> pfrOrganizationsFromDB)
		{
			var result = new List<IPFROrganization>();
			foreach (var pfrOrganization in pfrOrganizationList.Organizations)
			{
				IPFROrganization pfrOrganizationFromDB;
				// A miss leaves pfrOrganizationFromDB null, which makes Create build a new record;
				// the result keeps the order of the incoming list.
				pfrOrganizationsFromDB.TryGetValue(pfrOrganization.OrganizationId, out pfrOrganizationFromDB);
				result.Add(Create(account, pfrOrganization, pfrOrganizationFromDB));
			}
			return result;
		}

		private Organization Convert(OrganizationInfo organizationInformation)
		{
			var details = organizationInformation.Details;
			// Details, INN and full name are required and checked in that order; KPP is not
			// checked and may be empty.
			if (details == null)
				throw new ArgumentNullException("details", "Организация c organizationId='" + organizationInformation.Id + "' не содержит какие-либо подробности (ИНН, КПП, Название)");
			if (string.IsNullOrEmpty(details.Inn))
				throw new ArgumentException("Организация c organizationId='" + organizationInformation.Id + "' не содержит ИНН", "details");
			if (string.IsNullOrEmpty(details.FullName))
				throw new ArgumentException("Организация c organizationId='" + organizationInformation.Id + "' не содержит названия", "details");
			// The Guid constructor throws FormatException if the Id string is not a valid Guid.
			var pfrOrganization = new Organization
				{
					OrganizationId = new Guid(organizationInformation.Id),
					Inn = details.Inn,
					Kpp = details.Kpp,
					OrganizationName = details.FullName
				};
			var organizationPfrRequisites = details.OrganizationPfrRequisites;
			// Without PFR requisites, the agreement data and registration flags keep their default
			// values.
			if (organizationPfrRequisites == null)
				return pfrOrganization;
			var dataFromAgreement = organizationPfrRequisites.DataFromAgreement;
			if (dataFromAgreement != null)
			{
				// ToArray copies the registration numbers, and a null list stays null.
				pfrOrganization.DataFromAgreement = new DataFromAgreement
					{
						RegNumbers = dataFromAgreement.RegNumbers?.ToArray(),
						AgreementNumber = dataFromAgreement.AgreementNumber,
						AgreementDate = dataFromAgreement.AgreementDate,
						UpfrCode = dataFromAgreement.UpfrCode,
						ChiefCertificate = dataFromAgreement.ChiefCertificate,
						BookkeeperCertificate = dataFromAgreement.BookkeeperCertificate
					};
			}
			// The registration flags are copied even when agreement data is absent.
			pfrOrganization.NeedsRegistration = organizationPfrRequisites.NeedsRegistration;
			pfrOrganization.WhyNeedsRegistration = organizationPfrRequisites.WhyNeedsRegistration;
			return pfrOrganization;
		}

		private IPFROrganization Create(IAccount account, Organization pfrOrganization, IPFROrganization pfrOrganizationFromDB)
		{
			if (pfrOrganizationFromDB == null)
				pfrOrganizationFromDB = PFROrganization.Create(account, pfrOrganization);
			// This update runs for newly created records too, so the same path fills new and
			// existing ones.
			pfrSubjectManager.UpdatePfrOrganization(pfrOrganizationFromDB, pfrOrganization);
			return pfrOrganizationFromDB;
		}

		private readonly IPFRSubjectManager pfrSubjectManager;
	}
}
