/*
 * Turns a document circulation into a descriptor by testing which interface it implements, and
 * attaches an organization descriptor that pairs the circulation's organization with its
 * counterpart from the other registry. Every lookup goes through the single
 * IOrganizationAccordance chosen at construction: a live OrganizationAccordance, or an
 * OrganizationAccordanceWithCache built over a storage. Letter descriptors also carry a contact,
 * which comes from letterContactUtility for PFR letters and from the letter itself otherwise.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    /// <summary>
    /// Creates descriptors and attaches the matching organization from the other registry, either
    /// looked up live or from a prebuilt storage.
    /// </summary>
    [ComVisible(false)]
    public class DCDescriptorFactory
    {
        /// <summary>
        /// Used only for PFR letters, to get or create the contact for their inspection.
        /// </summary>
        private readonly ILetterContactUtility letterContactUtility;
        private readonly IOrganizationAccordance organizationAccordance;

        /// <summary>
        /// Chains to the utility constructor, so this gives the live OrganizationAccordance and a
        /// new LetterContactUtility.
        /// </summary>
        public DCDescriptorFactory()
            : this(new LetterContactUtility())
        {
        }

        /// <summary>
        /// Uses the prebuilt storage, so duplicated InnKpp values resolve to no match.
        /// </summary>
        public DCDescriptorFactory([NotNull] IOrganizationsStorage organizationsStorage)
            : this(new OrganizationAccordanceWithCache(organizationsStorage), new LetterContactUtility())
        {
        }

        public DCDescriptorFactory(ILetterContactUtility letterContactUtility)
            : this(new OrganizationAccordance(), letterContactUtility)
        {
        }

        /// <summary>
        /// Every public constructor ends here, and both fields are set only once.
        /// </summary>
        private DCDescriptorFactory([NotNull] IOrganizationAccordance organizationAccordance, ILetterContactUtility letterContactUtility)
        {
            this.organizationAccordance = organizationAccordance;
            this.letterContactUtility = letterContactUtility;
        }

        /// <summary>
        /// The type checks run in this order and the first match wins; a DC of any other kind
        /// returns null.
        /// </summary>
        [CanBeNull]
        public IDCDescriptor CreateDCDescriptor([NotNull] IDC dc)
        {
            var fnsReportDC = dc as IFnsReportDC;
            if (fnsReportDC != null)
                return CreateFnsDCDescriptor(fnsReportDC);
            var fnsIonDC = dc as IFnsIonDC;
            if (fnsIonDC != null)
                return CreateFnsIonDCDescriptor(fnsIonDC);
            var pfrReportDC = dc as IPFRReportDC;
            if (pfrReportDC != null)
                return CreatePfrDCDescriptor(pfrReportDC);
            var sfrReportDc = dc as ISfrReportDC;
            if (sfrReportDc != null)
                return CreateSfrDCDescriptor(sfrReportDc);
            // This check comes before the generic letter check, so a DC that matches both takes
            // this branch and gets its contact from the inspection, not from sender or recipient.
            var pfrLetterDC = dc as IPfrLetterDC;
            if (pfrLetterDC != null)
                return LetterDCDescriptor.Create(pfrLetterDC, CreateOrganization(pfrLetterDC.PfrOrganization), letterContactUtility.GetOrCreateContactFor(pfrLetterDC.PfrInspection));
            var letterDC = dc as ILetterDC;
            // The sender is used when it is non-null; otherwise the recipient is used, and that
            // may be null as well.
            if (letterDC != null)
                return LetterDCDescriptor.Create(letterDC, CreateOrganization(letterDC.Organization), letterDC.Sender ?? letterDC.Recipient);
            return null;
        }

        /// <summary>
        /// Goes through the IOrganization overload, so the match is searched for on the PFR side.
        /// </summary>
        private IFnsReportDCDescriptor CreateFnsDCDescriptor([NotNull] IFnsReportDC dc)
        {
            return FnsReportDCDescriptor.Create(dc,
                CreateOrganization(dc.Organization));
        }

        /// <summary>
        /// Null organization gives a null descriptor; otherwise the PFR counterpart may still be
        /// null.
        /// </summary>
        private IOrganizationDescriptor CreateOrganization([CanBeNull] IOrganization organization)
        {
            // Which overload runs depends on the argument's static type: an IOrganization looks up
            // its PFR counterpart, and an IPFROrganization looks up the reverse.
            return organization == null
                ? null
                : OrganizationDescriptor.Create(organization,
                    organizationAccordance.FindPfrOrganization(organization));
        }

        private IOrganizationDescriptor CreateOrganization([CanBeNull] IPFROrganization pfrOrganization)
        {
            // Here the direction is reversed: the PFR organization is known and the registry
            // organization is looked up. The registry organization still goes first, keeping the
            // Create argument order the same as in the other overload.
            return pfrOrganization == null
                ? null
                : OrganizationDescriptor.Create(
                    organizationAccordance.FindOrganization(pfrOrganization),
                    pfrOrganization);
        }

        private IFnsIonDCDescriptor CreateFnsIonDCDescriptor([NotNull] IFnsIonDC dc)
        {
            return FnsIonDCDescriptor.Create(dc,
                CreateOrganization(dc.Organization));
        }

        /// <summary>
        /// A PFR report carries a PfrOrganization, so the PFR overload resolves the registry
        /// organization.
        /// </summary>
        private IPfrReportDCDescriptor CreatePfrDCDescriptor([NotNull] IPFRReportDC dc)
        {
            return PfrReportDCDescriptor.Create(dc,
                CreateOrganization(dc.PfrOrganization));
        }

        private ISfrReportDCDescriptor CreateSfrDCDescriptor(ISfrReportDC sfrReportDc)
        {
            // An SFR report's organization may be a PFR organization, so the matching runs in the
            // direction that fits its actual type.
            var pfrOrganization = sfrReportDc.Organization as IPFROrganization;
            // When Organization is null, the cast gives null and the second branch runs, and that
            // branch returns a null descriptor.
            IOrganizationDescriptor organizatonDescriptor = (pfrOrganization != null)
                ? CreateOrganization(pfrOrganization)
                : CreateOrganization(sfrReportDc.Organization);
            return SfrReportDCDescriptor.Create(sfrReportDc, organizatonDescriptor);
        }
    }
}
