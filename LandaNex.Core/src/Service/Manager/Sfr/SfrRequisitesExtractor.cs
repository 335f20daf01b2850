/*
 * Picks the FSS or SFR requisites received for one organization out of a dictionary keyed by
 * organization id. The FSS extractor reads a registration number from the received FSS certificate
 * and lets the validator decide whether the requisites fit the found organization. It also fills a
 * missing registration number from that certificate. The SFR extractor only requires an SFR
 * certificate to be present. Both return null for a null id string.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Sfr
{
    public class WritableFssRequisitesExtractor : IWritableFssRequisitesExtractor
    {
        public WritableFssRequisitesExtractor([NotNull] IFssRequisitesValidator fssRequisitesValidator, [NotNull] ICertificateHelper certificateHelper)
        {
            this.fssRequisitesValidator = fssRequisitesValidator ?? throw new ArgumentNullException(nameof(fssRequisitesValidator));
            this.certificateHelper = certificateHelper ?? throw new ArgumentNullException(nameof(certificateHelper));
        }

        public OrganizationFssRequisites Extract(string organizationIdString, IOrganization foundOrganization, IDictionary<Guid, OrganizationFssRequisites> organizationsFssRequisites)
        {
            // A null id means no requisites and returns before the dictionary is checked, so a
            // null dictionary throws only when an id is given.
            if (organizationIdString == null)
                return null;
            if (organizationsFssRequisites == null)
                throw new ArgumentNullException(nameof(organizationsFssRequisites));
            // Guid.Parse throws FormatException on a string that is not a GUID; it is not caught
            // here.
            var organizationId = Guid.Parse(organizationIdString);
            var receivedRequisites = organizationsFssRequisites.GetOrDefault(organizationId);
            // A missing entry or missing certificate leaves the registration number null, and the
            // validator is still consulted with these nulls.
            var regnumFromReceivedCertificate = receivedRequisites?.FssCertificate != null ? certificateHelper.FindFssRegNumber(receivedRequisites.FssCertificate) : null;
            if (!fssRequisitesValidator.AreValid(receivedRequisites, foundOrganization, regnumFromReceivedCertificate))
                return null;
            return GetRequisitesWithPresentRegnum(receivedRequisites, regnumFromReceivedCertificate);
        }

        private static OrganizationFssRequisites GetRequisitesWithPresentRegnum(OrganizationFssRequisites receivedRequisites, string regnumFromReceivedCertificate)
        {
            // A registration number already in the requisites takes precedence. Otherwise the
            // received object is changed in place, so the dictionary entry carries the
            // certificate's number afterwards.
            if (receivedRequisites.RegistrationNumber != null)
                return receivedRequisites;
            receivedRequisites.RegistrationNumber = regnumFromReceivedCertificate;
            return receivedRequisites;
        }

        private readonly IFssRequisitesValidator fssRequisitesValidator;
        private readonly ICertificateHelper certificateHelper;
    }

    public class WritableSfrRequisitesExtractor : IWritableSfrRequisitesExtractor
    {
        public OrganizationSfrRequisites Extract(string organizationIdString, IDictionary<Guid, OrganizationSfrRequisites> organizationsSfrRequisites)
        {
            if (organizationIdString == null)
                return null;
            if (organizationsSfrRequisites == null)
                throw new ArgumentNullException(nameof(organizationsSfrRequisites));
            var organizationId = Guid.Parse(organizationIdString);
            var receivedRequisites = organizationsSfrRequisites.GetOrDefault(organizationId);
            // An id absent from the dictionary and requisites without an SFR certificate both give
            // null.
            if (receivedRequisites?.SfrCertificate == null)
                return null;
            return receivedRequisites;
        }
    }
}
