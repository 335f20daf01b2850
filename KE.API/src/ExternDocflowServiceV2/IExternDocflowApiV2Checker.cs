using System;
using System.Collections.Generic;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// Checks documents of one kind of docflow on the server before they are sent.
    /// </summary>
    public interface IExternDocflowApiV2Checker
    {
        CheckTask StartCheck(Guid portalUserId, AUO auo, IEnumerable<ExternPackageDocument> documents, CertificateInfo senderCertificate, CheckWarrantOption warrant,
                             CheckPatchOption patch, IEnumerable<ExternPackageSignature> signatures, Requisites requisites, string docflowType);

        CheckTask GetCheckTaskByTaskLinkHref(string taskLinkHref);

        /// <summary>
        /// The contents of the checked documents (as the check left them); documents without a content link are left out.
        /// </summary>
        Dictionary<CheckDocument, IDataWithSize> LoadContentsForCheckResult(DocflowCheckResult checkResult);
    }
}
