/*
 * Starts an asynchronous docflow API v2 check of a DC's main document and returns the remote
 * CheckTask without waiting for it. It resolves the URNs for TDC, extracts the AUO, wraps the
 * thumbprint and serialized form of the sender certificate in a CertificateInfo, and packages only
 * the main document, uncompressed and unencrypted.
 */
using KE.API;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class SimpleDCAsyncChecker<TDC> : IDCAsyncChecker<TDC>
        where TDC : IDCWithMainDocument
    {
        private readonly IAUOFromDCExtractor auoExtractor;
        private readonly ISignCertificateProvider<TDC> signCertificateProvider;
        private readonly IExternPackageDocumentFactory externPackageDocumentFactory;
        private readonly IApiV2CheckParamsResolver checkParamsResolver;
        
        public SimpleDCAsyncChecker(IAUOFromDCExtractor auoExtractor, ISignCertificateProvider<TDC> signCertificateProvider, IExternPackageDocumentFactory externPackageDocumentFactory, IApiV2CheckParamsResolver checkParamsResolver)
        {
            this.auoExtractor = auoExtractor;
            this.signCertificateProvider = signCertificateProvider;
            this.externPackageDocumentFactory = externPackageDocumentFactory;
            this.checkParamsResolver = checkParamsResolver;
        }

        public CheckTask StartCheck(IAccount account, TDC dc, IExternDocflowApiV2Checker docflowChecker, bool checkAttachments)
        {
            var auo = auoExtractor.GetAuo(dc);
            // Constants are resolved by the static type TDC, not by the runtime type of dc, so an
            // unmapped TDC throws NotSupportedException before any remote call.
            var constants = checkParamsResolver.GetConstantsFor(typeof(TDC));
            var senderCert = signCertificateProvider.GetCertificate(account, dc);
            var senderCertificateInfo = new CertificateInfo(senderCert.GetThumbprint(), senderCert.Serialize());
            // The package holds exactly one document, the main one, typed with the main document
            // URN for TDC.
            var externPackageDocuments = new [] {externPackageDocumentFactory.Create(dc.MainDocument, constants.MainDocumentType, ExternCompressionEnum.None, ExternEncryptionEnum.None)};
            // Warrant checking is off and the patch option is Off; the DC type URN is passed as
            // the last argument.
            var checkTask = docflowChecker.StartCheck(
                account.PortalUserId,
                auo,
                externPackageDocuments,
                senderCertificateInfo,
                CheckWarrantOption.NoCheck,
                CheckPatchOption.Off,
                null,
                null,
                constants.DCType);
            return checkTask;
        }
    }
}
