/*
 * Describes an organization for the integration layer by merging a primary organization with
 * optional PFR details. Identity, INN, KPP and title come from the primary organization.
 * Registration, agreement and chief-certificate data come from the PFR organization when one is
 * given. Create rejects a PFR organization passed as the primary one, so the two roles cannot be
 * swapped.
 */
using System.Linq;
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class OrganizationDescriptor : IOrganizationDescriptor, IIdentifiedEntity
	{
		private OrganizationDescriptor([NotNull] IOrganization org, [CanBeNull] IPFROrganization pfrOrg)
		{
			Id = org.Id.ToNumericString();

			Inn = org.Inn;
			Kpp = org.Kpp;
			Title = org.Title;
			// Without PFR data, every PFR field is null and NeedsRegistration is set to true.
			if (pfrOrg != null)
			{
				// Only the first registration number is kept; if RegNumbers is empty,
				// FirstOrDefault yields null.
				RegNumber = pfrOrg.RegNumbers.FirstOrDefault();
				UpfrCode = pfrOrg.UpfrCode;
				AgreementNumber = pfrOrg.AgreementNumber;
				AgreementDateTime = pfrOrg.AgreementDateTime;
				NeedsRegistration = pfrOrg.NeedsRegistration;
				WhyNeedsRegistration = pfrOrg.WhyNeedsRegistration;
				ChiefCertificate = CertificateDescriptor.Create(pfrOrg.ChiefCertificate);
			}
			else
			{
				RegNumber = null;
				UpfrCode = null;
				AgreementNumber = null;
				AgreementDateTime = null;
				NeedsRegistration = true;
				WhyNeedsRegistration = null;
				ChiefCertificate = null;
			}
		}

		[CanBeNull]
		public string RegNumber { get; private set; }

		[CanBeNull]
		public string UpfrCode { get; private set; }

		[CanBeNull]
		public string AgreementNumber { get; private set; }

		[CanBeNull]
		public System.DateTime? AgreementDateTime { get; private set; }

		public bool NeedsRegistration { get; private set; }

		[CanBeNull]
		public string WhyNeedsRegistration { get; private set; }

		[CanBeNull]
		public ICertificateDescriptor ChiefCertificate { get; private set; }

		[NotNull]
		public string Inn { get; private set; }

		[NotNull]
		public string Kpp { get; private set; }

		[NotNull]
		public string Title { get; private set; }

		[NotNull]
		public string Id { get; private set; }

		/// <summary>
		/// pfrOrg is passed straight to the constructor and may be null.
		/// </summary>
		public static IOrganizationDescriptor Create([CanBeNull] IOrganization organization, IPFROrganization pfrOrg)
		{
			// Throws an IntegrationApplicationException when the primary argument is itself an
			// IPFROrganization. PFR data must come only through pfrOrg.
			if (organization is IPFROrganization)
				throw new IntegrationApplicationException("Неверный тип параметра.");
			return DescriptorsFactory.CreateSafely(organization, fnsOrg => new OrganizationDescriptor(fnsOrg, pfrOrg));
		}
	}
}
