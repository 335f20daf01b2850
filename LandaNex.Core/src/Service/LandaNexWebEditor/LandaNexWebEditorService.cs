/*
 * Sends a circulation's main document to the web editor service and fetches editor documents by
 * id. PostDocument validates the circulation, then uploads the main document's content to drive.
 * It builds a posting request carrying the organization id, the converted draft type and the drive
 * URI, then posts it through a document controller client obtained from the client factory for the
 * account.
 */
using System;

using KE.API;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Drive;
using Document = TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs.Document;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor
{
    public class LandaNexWebEditorService : IKELiteWebEditorService
    {
        [NotNull]
        private readonly IDraftTypeConverter draftTypeConverter;

        [NotNull]
        private readonly IDocumentToDriveUploader documentToDriveUploader;

        [NotNull]
        private readonly IKELiteWebEditorClientFactory landaNexWebEditorClientFactory;

        public LandaNexWebEditorService(
            [NotNull] IDraftTypeConverter draftTypeConverter,
            [NotNull] IDocumentToDriveUploader documentToDriveUploader,
            [NotNull] IKELiteWebEditorClientFactory landaNexWebEditorClientFactory)
        {
            this.draftTypeConverter = draftTypeConverter ?? throw new ArgumentNullException(nameof(draftTypeConverter));
            this.documentToDriveUploader = documentToDriveUploader ?? throw new ArgumentNullException(nameof(documentToDriveUploader));
            this.landaNexWebEditorClientFactory = landaNexWebEditorClientFactory ?? throw new ArgumentNullException(nameof(landaNexWebEditorClientFactory));
        }

        /// <summary>
        /// Account, organization and main document are all checked up front because
        /// CreateRequestBody dereferences them. The upload to drive runs while the body is being
        /// built, before any client is requested, so the upload has already happened whether the
        /// post then succeeds or fails.
        /// </summary>
        public Document PostDocument<TDC>(TDC dc) where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            if(dc.Account == null)
                throw new ArgumentException("ДО не привязан ни к одному пользователю", nameof(dc.Account));
            if(dc.Organization == null)
                throw new ArgumentException("ДО не привязан ни к одной организации", nameof(dc.Organization));
            if(dc.MainDocument == null)
                throw new ArgumentException("У ДО отсутствует основной документ", nameof(dc.MainDocument));

            var account = dc.GetAccount();
            var requestBody = CreateRequestBody(dc);

            var client = GetClient(account);
            return client.Post(account, requestBody);
        }

        /// <summary>
        /// The account goes directly to the client factory; this class keeps no client between
        /// calls.
        /// </summary>
        public Document GetDocument(IAccount account, Guid id)
        {
            var client = GetClient(account);
            return client.Get(account, id);
        }

        /// <summary>
        /// Navigates factory result, then V1, then DocumentControllerClient, so both posting and
        /// fetching go through the same v1 document controller path.
        /// </summary>
        private IDocumentControllerClient GetClient(IAccount account)
        {
            return landaNexWebEditorClientFactory.Create(account).V1.DocumentControllerClient;
        }

        private DocumentPostingRequestBody CreateRequestBody<TDC>(TDC dc) where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
        {
            return new DocumentPostingRequestBody
            {
                DocumentInformation = new DocumentInformation
                {
                    BindingOrganizationId = dc.Organization.OrganizationId,
                    DraftType = draftTypeConverter.Convert(dc.DCType),
                    ContentDriveUri = UploadDocumentToDrive(dc)
                }
            };
        }

        /// <summary>
        /// Uploads the main document's content under a freshly generated Guid, passing 30 as the
        /// uploader's third argument. It returns the resulting Location as a string for
        /// ContentDriveUri.
        /// </summary>
        private string UploadDocumentToDrive<TDC>(TDC dc) where TDC : IDCWithMainDocument, IOrganizationInspectionSubjectsProvider
        {
            return documentToDriveUploader.UploadContentFor(dc.MainDocument, Guid.NewGuid(), 30).Location.ToString();
        }
    }
}
