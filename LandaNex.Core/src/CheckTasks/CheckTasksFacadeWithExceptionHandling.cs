/*
 * Decorates another check-tasks facade so that HTTP service failures become application-level
 * exceptions with readable messages. On failure the response body is parsed into an API error. If
 * there is no body, or it cannot be parsed, the caught exception is rethrown as is. For creation,
 * a warrant-request error becomes a warrant exception carrying the docflow's organization, and a
 * consistency error becomes a message asking the user to update the head organization's account.
 * Any other error surfaces only its message, which is also the sole handling when fetching.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public class CheckTasksFacadeWithExceptionHandling : ICheckTasksFacade
    {
        public CheckTasksFacadeWithExceptionHandling(
            [NotNull] ICheckTasksFacade checkTasksFacade,
            [NotNull] IKELiteApiWebExceptionResponseParser responseParser,
            [NotNull] IDCOrganizationProvider dcOrganizationProvider)
        {
            this.checkTasksFacade = checkTasksFacade ?? throw new ArgumentNullException(nameof(checkTasksFacade));
            this.responseParser = responseParser ?? throw new ArgumentNullException(nameof(responseParser));
            this.dcOrganizationProvider = dcOrganizationProvider ?? throw new ArgumentNullException(nameof(dcOrganizationProvider));
        }

        public LandaNexCheckTask CreateFor(IDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            try
            {
                // Only HttpServiceException is intercepted, so every other exception from the
                // inner facade passes through untouched.
                return checkTasksFacade.CreateFor(dc);
            }
            catch (HttpServiceException exception)
            {
                var apiError = GetApiError(exception);
                // Error ids are compared with the URN constants by equality, so an id under a
                // different namespace falls through to the generic message.
                if (apiError.Id == CheckTaskErrorCode.WarrantRequestError)
                {
                    var organization = dcOrganizationProvider.GetOrganization(dc);
                    throw new CannotCreateWarrantException(apiError.Message, organization);
                }
                if (apiError.Id == CheckTaskErrorCode.ConsistencyError)
                {
                    // The message embeds the short string form of the account's head
                    // organization's InnKpp, not that of the docflow's own organization.
                    throw new ApplicationException(
                        "Информация о сертификате в ОтчётПро устарела. Обновите учетную запись '" + GetMainOrganizationInnKppFor(dc).ToShortString() +
                        "' в разделе \"Пользователи и организации\" и повторите проверку отчета.");
                }
                // The API message becomes the text of the exception.
                throw new ApplicationException(apiError.Message);
            }
        }

        public LandaNexCheckTask GetFor(IDC dc, Guid checkTaskId)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            try
            {
                return checkTasksFacade.GetFor(dc, checkTaskId);
            }
            catch (HttpServiceException exception)
            {
                // Fetching has no special cases; every parsed error becomes a plain message
                // exception.
                var apiException = GetApiError(exception);
                throw new ApplicationException(apiException.Message);
            }
        }

        /// <summary>
        /// Goes through the account to its head organization, which can differ from the
        /// organization the docflow belongs to.
        /// </summary>
        private InnKpp GetMainOrganizationInnKppFor(IDC dc)
        {
            var account = dc.GetAccount();
            var headOrganization = account.GetHeadOrganization();
            return headOrganization.GetInnKpp();
        }

        /// <summary>
        /// Never returns null: a missing body or a failed parse rethrows the caught exception, so
        /// callers then still see an HttpServiceException, not an ApplicationException.
        /// </summary>
        private Kontur.Api.Errors.Error GetApiError(HttpServiceException exception)
        {
            if (exception.ResponseData == null)
                throw exception;
            return responseParser.TryParse(exception.ResponseData) ?? throw exception;
        }

        private readonly ICheckTasksFacade checkTasksFacade;
        private readonly IKELiteApiWebExceptionResponseParser responseParser;
        private readonly IDCOrganizationProvider dcOrganizationProvider;
    }
}
