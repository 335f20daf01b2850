/*
 * Declares the account operations. Accounts can be built from a server name and certificate,
 * refreshed from the server, updated through several overloads, and looked up by id. The lookups
 * differ in their null contracts: FindAccount may return null, while GetAccount, GetAccounts and
 * GetAllIncludingHeadless are marked never to return null.
 */
using System;
using System.Collections.Generic;

using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.OrganizationStatInfo;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Registration;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using Certificate = TelnoVik.GARLENOR.Cryptography.Certificate;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IAccountUtility
	{
		/// <summary>
		/// Returns a single account, while CreateAccountsFromServer returns an array for the same
		/// server name and certificate inputs.
		/// </summary>
		IAccount CreateAccountFromServer(string serverName, Certificate certificate);

		IAccount[] CreateAccountsFromServer(string serverName, Certificate certificate);

		void UpdateAccountFromServer(IAccount account);

		void Update(IAccount account, string mriCode, bool disabled);

		void Update(IAccount account, Certificate certificate);

		/// <summary>
		/// This overload takes every account attribute in one call, including the FSS and SFR
		/// requisites for each organization keyed by Guid.
		/// </summary>
		void Update(IAccount account, Guid abonentId, Guid userId, Guid portalUserId, Guid headOrgId, string serverName, string groupName, Certificate certificate, bool disabled, OrganizationInfo[] organizations, OrganizationStatInfo[] organizationStats, PFROrganizationList pfrOrganizationList, IDictionary<Guid, OrganizationFssRequisites> organizationFssRequisites, IDictionary<Guid, OrganizationSfrRequisites> organizationSfrRequisites, string mriCode);

		void Update(Guid accountInternalId, bool disabled);

		[NotNull]
		IAccount[] GetAccounts();

		/// <summary>
		/// Unlike GetAccounts, this method carries no not-null mark.
		/// </summary>
		IAccount[] GetActiveAccounts();

		[NotNull]
		IAccount[] GetAllIncludingHeadless();

		[CanBeNull]
		IAccount FindAccount(Guid accountId);

		/// <summary>
		/// Marked not-null, unlike FindAccount, so the result needs no null check.
		/// </summary>
		[NotNull]
		IAccount GetAccount(Guid accountId);
	}
}
