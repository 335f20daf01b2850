/*
 * Builds a check request for an SFR report circulation from the uploaded report document, the
 * circulation's organization id and the thumbprint of the signing certificate. The meta
 * information is empty. A selector chooses the certificate provider for each circulation, and the
 * request fails with an exception when the circulation has no organization.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Certificates;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Sfr
{
    public class SfrReportCheckRequestCreator : ISfrReportCheckRequestCreator
    {
        private readonly ISfrReportCheckDocumentsCreator sfrReportCheckDocumentsCreator;
        private readonly ISigningCertificateProviderSelector signCertificateProviderSelector;

        public SfrReportCheckRequestCreator([NotNull] ISfrReportCheckDocumentsCreator sfrReportCheckDocumentsCreator,
                                            [NotNull] ISigningCertificateProviderSelector signCertificateProvider)
        {
            this.sfrReportCheckDocumentsCreator = sfrReportCheckDocumentsCreator ?? throw new ArgumentNullException(nameof(sfrReportCheckDocumentsCreator));
            this.signCertificateProviderSelector = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
        }

        public CheckRequestDTO CreateFor([NotNull] ISfrReportDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Object initializer members run in written order, so the report is uploaded to Drive
            // before the organization check, which can still throw afterwards. MetaInfo stays
            // empty for SFR reports, so no recipient codes are sent.
            return new CheckRequestDTO
                   {
                       Documents = CreateCheckDocuments(dc),
                       MetaInfo = new Dictionary<string, string>(),
                       OrganizationId = GetOrganizationId(dc),
                       SignCertificateThumbprint = GetSignCertificateThumbprint(dc)
                   };
        }

        [ItemNotNull]
        private CheckDocumentDTO[] CreateCheckDocuments([NotNull] ISfrReportDC dc)
        {
            return sfrReportCheckDocumentsCreator.CreateCheckDocuments(dc);
        }

        private Guid GetOrganizationId([NotNull] ISfrReportDC dc)
        {
            // A missing organization stops request creation with ArgumentException, and there is
            // no fallback organization here.
            if (dc.Organization == null)
                throw new ArgumentException("Документообороту не назначена организация");

            return dc.Organization.OrganizationId;
        }

        [CanBeNull]
        private string GetSignCertificateThumbprint([NotNull] ISfrReportDC dc)
        {
            // The selector picks a certificate provider for this circulation, and that provider
            // returns the certificate. A null certificate gives a null thumbprint instead of an
            // error.
            var certificateProvider = signCertificateProviderSelector.SelectFor(dc);
            var certificate = certificateProvider.GetCertificate(dc);
            return certificate?.Thumbprint;
        }
    }
}
