/*
 * Builds an immutable snapshot of an account for the integration layer. The snapshot copies scalar
 * fields from an IAccount, wraps the account's certificate in a CertificateDescriptor, and turns
 * each FNS organization into an OrganizationDescriptor paired with the PFR organization that suits
 * it. Instances come only from Create, which hands construction to
 * DescriptorsFactory.CreateSafely.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class AccountDescriptor : IAccountDescriptor, IIdentifiedEntity
	{
		private readonly ICollection<IOrganizationDescriptor> organizations;

		private AccountDescriptor([NotNull] IAccount source)
		{
			// When GetInnKppInnFl returns null, AccountId falls back to an empty string so the
			// value is never null.
			AccountId = source.GetInnKppInnFl() ?? string.Empty;
			Enabled = !source.Disabled;
			ServerName = source.ServerName;
			Login = source.Login;
			// The source's password is never copied, so Password stays empty for every descriptor.
			Password = "";
			Title = source.Title;
			MriCode = source.MriCode;
			Certificate = CertificateDescriptor.Create(source.GetCertificate());
			Id = source.Id.ToNumericString();
			// The organization list is built eagerly, once per descriptor, so later changes to the
			// source's organizations are not reflected.
			organizations = source.FnsOrganizations.Select(org => OrganizationDescriptor.Create(org, org.FindSuitablePfrOrganization())).ToList();
		}

		[NotNull]
		public ICollection<IOrganizationDescriptor> GetOrganizations()
		{
			// Returns the same list instance on every call, so every caller shares one collection.
			return organizations;
		}

		[NotNull]
		public string AccountId { get; private set; }

		public bool Enabled { get; private set; }

		[NotNull]
		public string ServerName { get; private set; }

		[NotNull]
		public string Login { get; private set; }

		[NotNull]
		public string Title { get; private set; }

		[CanBeNull]
		public string MriCode { get; private set; }

		[NotNull]
		public ICertificateDescriptor Certificate { get; private set; }

		[NotNull]
		public string Id { get; private set; }

		[NotNull]
		public string Password { get; private set; }

		public static IAccountDescriptor Create([CanBeNull] IAccount source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new AccountDescriptor(s));
		}
	}
}
