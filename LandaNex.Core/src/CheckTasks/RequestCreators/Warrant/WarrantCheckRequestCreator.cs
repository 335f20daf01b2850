/*
 * Assembles the warrant check request for an FNS 534 family circulation from four collaborators.
 * They supply the uploaded main document, the organization id, the signing certificate thumbprint,
 * and meta information holding the recipients' IFNS code. Each collaborator handles circulation
 * types and fallbacks on its own, so this class only combines their results. If any of them
 * throws, the whole request is aborted.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Warrant
{
    public class WarrantCheckRequestCreator : IWarrantCheckRequestCreator
    {
        private readonly IWarrantCheckMainDocumentCreator checkMainDocumentCreator;
        private readonly ISignCertificateFromDCExtractor certificateFromDcExtractor;
        private readonly IDCOrganizationForCheckExtractor dcOrganizationForCheckExtractor;
        private readonly IWarrantCheckRecipientsRetriever recipientsRetriever;

        public WarrantCheckRequestCreator([NotNull] IWarrantCheckMainDocumentCreator checkMainDocumentCreator,
                                          [NotNull] ISignCertificateFromDCExtractor certificateFromDcExtractor,
                                          [NotNull] IDCOrganizationForCheckExtractor dcOrganizationForCheckExtractor,
                                          [NotNull] IWarrantCheckRecipientsRetriever recipientsRetriever)
        {
            this.checkMainDocumentCreator = checkMainDocumentCreator ?? throw new ArgumentNullException(nameof(checkMainDocumentCreator));
            this.certificateFromDcExtractor = certificateFromDcExtractor ?? throw new ArgumentNullException(nameof(certificateFromDcExtractor));
            this.dcOrganizationForCheckExtractor = dcOrganizationForCheckExtractor ?? throw new ArgumentNullException(nameof(dcOrganizationForCheckExtractor));
            this.recipientsRetriever = recipientsRetriever ?? throw new ArgumentNullException(nameof(recipientsRetriever));
        }

        public CheckRequestDTO CreateFor(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Initializer members run in written order. The main document is uploaded first, and
            // then the organization, the certificate and the recipients are resolved, so a later
            // failure leaves the upload already done. The certificate extractor either returns a
            // Certificate wrapper or throws for an unsupported type. PatchingParameters is sent as
            // a default-constructed DTO.
            return new CheckRequestDTO
                   {
                       Documents = CreateCheckDocuments(dc),
                       OrganizationId = dcOrganizationForCheckExtractor.ExtractFrom(dc).OrganizationId,
                       SignCertificateThumbprint = certificateFromDcExtractor.ExtractFrom(dc).Thumbprint,
                       MetaInfo = GetMetaInfo(dc),
                       PatchingParameters = new PatchingParametersDTO()
                   };
        }

        [ItemNotNull]
        private CheckDocumentDTO[] CreateCheckDocuments([NotNull] IFns534DC dc)
        {
            return new[]
                   {
                       checkMainDocumentCreator.CreateFor(dc)
                   };
        }

        [NotNull]
        private Dictionary<string, string> GetMetaInfo([NotNull] IFns534DC dc)
        {
            // Only IfnsCode is copied from the recipients. The account passed is the circulation's
            // own, and for an ION circulation the code comes from its request document.
            var recipients = recipientsRetriever.GetRecipientsForCheckService(dc.GetAccount(), dc);

            return new Dictionary<string, string>
                   {
                       {"IfnsCode", recipients.IfnsCode}
                   };
        }
    }
}
