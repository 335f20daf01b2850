// Routes of the LandaNex API that this client uses (a stand-in server serves them).
//
// All bodies are JSON: names in camelCase, null values left out, enums as their names (e.g. "Fns534Report"),
// Guids as "D" strings, times ISO 8601, TimeSpan "hh:mm:ss" / "d.hh:mm:ss", byte[] as base64. Reading ignores
// the case of names.
// {root}: the LandaNex API root that the service discovery names ("landanex-api").
// {accountKey}: "{portalUserId}-{abonentId}-{userId}", each id in "N" form (32 hex digits).
// {docflow}: {v1}/accounts/{accountKey}/organizations/{organizationId}/docflows/{docflowType}/{docflowId}.
// Query arguments whose value is null are left out.
//
// GET   {root}                                                       service description {"links": [{"rel": "v1", "href": ".."}]}; href absolute or relative to {root}, gives {v1}
// GET   {v1}/accounts                                                AccountsDto (accounts of the signed-in certificate)
// GET   {v1}/accounts/{accountKey}                                   AccountDto (with organizations)
// GET   {v1}/accounts/{accountKey}/organizations?inn=&kpp=           OrganizationDto[]
// GET   {v1}/accounts/{accountKey}/organizations/{organizationId}    OrganizationDto
// PATCH {v1}/accounts/{accountKey}/organizations/{organizationId}    body OrganizationDto (fields to change); answer ignored
// GET   {v1}/accounts/{accountKey}/organizations/{organizationId}/access-rights?gfv=   AccessRightsDTO
// GET   {v1}/accounts/{accountKey}/certificates?usage=Encrypt        EncryptionCertificatesDto
// POST  {v1}/accounts/{accountKey}/check-tasks                       body CheckRequestDTO, answer CheckTaskDTO
// POST  {v1}/accounts/{accountKey}/warrant-check-tasks               body CheckRequestDTO, answer CheckTaskDTO
// GET   {v1}/accounts/{accountKey}/check-tasks/{taskId}              CheckTaskDTO
// GET   {v1}/accounts/{accountKey}/docflows?docflowType=&lastChangeDateTimeUtcFrom=&lastChangeDateTimeUtcTo=&skip=&take=   DocflowsListDTO
// GET   {v1}/accounts/{accountKey}/docflows?docflowType=&timestampFrom=&timestampTo=&skip=&take=                           DocflowsListDTO
// GET   {docflow}                                                    DocflowDTO
// GET   {docflow}/meta                                               DCMetaDTO
// POST  {docflow}/meta                                               body DCMetaDTO (items to add or replace by name), answer DCMetaDTO
// PATCH {docflow}/transactions/{transactionId}                       body TransactionDTO (fields to set); answer ignored
// GET   {docflow}/documents/{documentId}/decrypted-content/exists    true | false
// POST  {docflow}/documents/{documentId}/decrypted-content           body DecryptedContentDTO; answer ignored
// POST  {v1}/accounts/{accountKey}/drive-information                 body DriveInformationRequestDTO, answer DriveInformationDTO
// GET   {v1}/accounts/{accountKey}/opportunities                     OpportunitiesDTO
// POST  {v1}/accounts/{accountKey}/print-tasks/technological-document   body TechnologicalDocumentInfoDTO, answer PrintTaskDTO
// GET   {v1}/accounts/{accountKey}/print-tasks/{printTaskId}         PrintTaskDTO
// GET   {v1}/controlling-units/{code}                                ControllingUnitDTO
// GET   {v1}/controlling-units?type=&search=&withCertificates=true|false   ControllingUnitDTO[] (type e.g. "Pfr")
// GET   {v1}/external-services/{externalServiceName}                 the address, a JSON string
// GET   {v1}/landanex-web-editor-timeouts                            LandaNexWebEditorTimeoutsDTO
// GET   {v1}/need-update?version=                                    NeedUpdateDTO
// GET   {v1}/portal-user                                             PortalUserDTO
// A status of 400 or more is an error; the connector that LandaNex.Core gives the proxy turns it into an exception.

using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.ServiceDescriptions;
using Kontur.LandaNex.Api.Client.V1;

namespace Kontur.LandaNex.Api.Client
{
    /// <summary>
    /// The LandaNex API over a proxy that sends the requests; the service description at the root gives the
    /// address of each version.
    /// </summary>
    public class LandaNexApiClient : IKELiteApiClient
    {
        public LandaNexApiClient([NotNull] IApiClientProxy clientProxy, [NotNull] IServiceDescriptionUriGetter serviceDescriptionUriGetter)
        {
            if(clientProxy == null)
                throw new ArgumentNullException(nameof(clientProxy));
            if(serviceDescriptionUriGetter == null)
                throw new ArgumentNullException(nameof(serviceDescriptionUriGetter));
            V1 = new LandaNexApiV1Client("v1", serviceDescriptionUriGetter, clientProxy);
        }

        public IKELiteApiV1Client V1 { get; }
    }
}
