/*
 * Starts server-side checks of documents for one docflow kind and reads their state back. The
 * constructor fixes the checks address once from the root and the kind. StartCheck posts a
 * StartCheckRequest to that address, and GetCheckTaskByTaskLinkHref polls a task by the link it
 * came with. Both pass the response through ReadCheckTask, which attaches headers picked by the
 * extractor. LoadContentsForCheckResult then fetches the content of each checked document that has
 * a link.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.ExternApiService;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// Checks of one kind of docflow (routes in ExternDocflowsApiV2Service).
    /// </summary>
    public class ExternDocflowApiV2Checker : IExternDocflowApiV2Checker
    {
        internal ExternDocflowApiV2Checker(ExternApiJsonInvoker invoker, string rootHref, string kind, ICheckTaskResponseHeadersExtractor responseHeadersExtractor)
        {
            this.invoker = invoker;
            this.responseHeadersExtractor = responseHeadersExtractor;
            // Built once per checker, e.g. kind "stat-report" gives the route
            // {v2}/stat-report/checks; StartCheck adds only the query to it.
            checksHref = ExternApiJsonInvoker.BuildUri(rootHref, kind + "/checks").AbsoluteUri;
        }

        public CheckTask StartCheck(Guid portalUserId, AUO auo, IEnumerable<ExternPackageDocument> documents, CertificateInfo senderCertificate, CheckWarrantOption warrant,
                                    CheckPatchOption patch, IEnumerable<ExternPackageSignature> signatures, Requisites requisites, string docflowType)
        {
            // auo is checked first, so a call with both auo and documents null reports auo.
            if(auo == null)
                throw new ArgumentNullException(nameof(auo));
            var request = new StartCheckRequest
                {
                    Abonent = auo.Abonent,
                    User = auo.User,
                    Organization = auo.Org,
                    DocflowType = docflowType,
                    Documents = (documents ?? throw new ArgumentNullException(nameof(documents))).ToList(),
                    Signatures = signatures?.ToList(),
                    SenderCertificate = senderCertificate,
                    Warrant = warrant,
                    Patch = patch,
                    Requisites = requisites
                };
            // The portal user goes in the query, not the body.
            return ReadCheckTask(invoker.Send(ExternApiJsonInvoker.BuildUri(checksHref, null, ExternApiJsonInvoker.Arg("portalUser", portalUserId)), request));
        }

        public CheckTask GetCheckTaskByTaskLinkHref(string taskLinkHref)
        {
            if(string.IsNullOrEmpty(taskLinkHref))
                throw new ArgumentNullException(nameof(taskLinkHref));
            // The href is taken as an absolute address, so it must be the task link the server
            // returned, not a relative path.
            return ReadCheckTask(invoker.Send(new Uri(taskLinkHref), null));
        }

        public Dictionary<CheckDocument, IDataWithSize> LoadContentsForCheckResult(DocflowCheckResult checkResult)
        {
            if(checkResult == null)
                throw new ArgumentNullException(nameof(checkResult));
            // Documents with no link or an empty href get no entry at all rather than a null
            // value, so callers must not expect every checked document as a key.
            return checkResult.Documents
                              .Where(d => !string.IsNullOrEmpty(d.ContentLink?.HRef))
                              .ToDictionary(d => d, d => invoker.GetContent(d.ContentLink.HRef));
        }

        /// <summary>
        /// ResponseHeaders is ignored by JSON, so it is filled only here, from the same response
        /// the task was read from.
        /// </summary>
        private CheckTask ReadCheckTask(Tools.Http.HttpResult result)
        {
            var checkTask = invoker.Deserialize<CheckTask>(result.Data);
            checkTask.ResponseHeaders = responseHeadersExtractor.Extract(result.Headers);
            return checkTask;
        }

        private readonly ExternApiJsonInvoker invoker;
        private readonly ICheckTaskResponseHeadersExtractor responseHeadersExtractor;
        private readonly string checksHref;
    }
}
