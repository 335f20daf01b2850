/*
 * Builds drive upload links and content names from a service description that is fetched from a
 * configured URI on first use. Each public method reads the lazy ServiceDescription property. On
 * the first read, that property calls the retriever and checks that the name template and both
 * upload-link templates are present before caching the result. Values are then filled into those
 * templates: a lifetime in days for temporary uploads, or a document id for content names.
 */
using System;
using System.Web;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using KE.API.Tools.Http;
using KE.API.Tools.Http.Json;

namespace KE.API.Drive
{
    public class DriveInfoService : IDriveInfoService
    {
        /// <summary>
        /// The abonent and user ids appear only in validation error messages. Nothing is fetched
        /// until a public method is called.
        /// </summary>
        public DriveInfoService(IJsonServiceDescriptionRetriever jsonServiceDescriptionRetriever,
                                Uri serviceDescriptionUri,
                                Guid abonent,
                                Guid user)
        {
            this.jsonServiceDescriptionRetriever = jsonServiceDescriptionRetriever ?? throw new ArgumentNullException(nameof(jsonServiceDescriptionRetriever));
            this.serviceDescriptionUri = serviceDescriptionUri ?? throw new ArgumentNullException(nameof(serviceDescriptionUri));
            this.abonent = abonent;
            this.user = user;
        }

        public string GetDriveInitialUploadLink(int? contentLifetimeInDays = null)
        {
            // With a lifetime, the temporary-content template is filled, so 30 gives
            // lifetimeInDays="30". Zero or negative values are passed through unchecked. Null
            // returns the permanent-content link as stored.
            if (contentLifetimeInDays.HasValue)
            {
                return Template.Fill(ServiceDescription.GetLinkHref(temporaryContentTemplateRelation))
                               .With("lifetimeInDays", contentLifetimeInDays.ToString())
                               .Result;
            }

            return ServiceDescription.GetLinkHref(permanentContentTemplateRelation);
        }

        public string GetContentNameFor(Guid driveDocumentId)
        {
            return Template.Fill(ServiceDescription.DriveContentNameTemplate)
                           .With("id", driveDocumentId.ToNumericString())
                           .Result;
        }

        /// <summary>
        /// The document id is URL-encoded before insertion, unlike in the Guid overload, so
        /// reserved characters are escaped; for example, a space becomes "+".
        /// </summary>
        public string GetContentNameFor(string documentId)
        {
            return Template.Fill(ServiceDescription.DriveContentNameTemplate)
                           .With("id", HttpUtility.UrlEncode(documentId))
                           .Result;
        }

        private DriveServiceDescription RequestServiceDescription()
        {
            var driveServiceDescription = jsonServiceDescriptionRetriever.Get<DriveServiceDescription>(serviceDescriptionUri, null, true, true);

            ValidateServiceDescription(driveServiceDescription);

            return driveServiceDescription;
        }

        /// <summary>
        /// The checks run in order: name template, link list, then the permanent and temporary
        /// relations. The first failure throws an ApplicationException carrying the user and
        /// abonent ids. Passing all checks lets the public methods rely on both relations having a
        /// non-blank href.
        /// </summary>
        private void ValidateServiceDescription(DriveServiceDescription driveServiceDescription)
        {
            if (string.IsNullOrWhiteSpace(driveServiceDescription.DriveContentNameTemplate))
            {
                throw new ApplicationException($"Отсутствует шаблон имени файла для загрузки на сервер. u@a='{user.ToNumericString()}@{abonent.ToNumericString()}'");
            }

            if (driveServiceDescription.Links == null)
            {
                throw new ApplicationException($"Отсутствуют шаблоны ссылок для загрузки файла на сервер. u@a='{user.ToNumericString()}@{abonent.ToNumericString()}'");
            }

            if (string.IsNullOrWhiteSpace(driveServiceDescription.FindLink(permanentContentTemplateRelation)?.HRef))
            {
                throw new ApplicationException($"Не найден шаблон ссылки для загрузки файла с неограниченным сроком жизни на сервер. rel='{permanentContentTemplateRelation}', u@a='{user.ToNumericString()}@{abonent.ToNumericString()}'");
            }

            if (string.IsNullOrWhiteSpace(driveServiceDescription.FindLink(temporaryContentTemplateRelation)?.HRef))
            {
                throw new ApplicationException($"Не найден шаблон ссылки для загрузки файла с ограниченным сроком жизни на сервер. rel='{temporaryContentTemplateRelation}', u@a='{user.ToNumericString()}@{abonent.ToNumericString()}'");
            }
        }

        /// <summary>
        /// The result is cached only after validation succeeds. A failed fetch or check leaves the
        /// field null, so the next access fetches again. There is no synchronization, so concurrent
        /// first calls can each fetch.
        /// </summary>
        private DriveServiceDescription ServiceDescription => serviceDescription ?? (serviceDescription = RequestServiceDescription());

        private DriveServiceDescription serviceDescription;

        private readonly IJsonServiceDescriptionRetriever jsonServiceDescriptionRetriever;
        private readonly Uri serviceDescriptionUri;
        private readonly Guid abonent;
        private readonly Guid user;

        /// <summary>
        /// These are link relation names looked up in the description's Links. Both must resolve to
        /// a non-blank href for validation to pass.
        /// </summary>
        private const string permanentContentTemplateRelation = "drive-initial-upload-link-for-permanent-content";
        private const string temporaryContentTemplateRelation = "drive-initial-upload-link-for-temporary-content";
    }
}
