/*
 * Starts an asynchronous check of an ION request through the extern docflow API v2. StartCheck
 * first runs the preliminary checks: that the payer organization exists and that the MRI code is
 * valid. It then builds what the API needs: an AUO, a certificate thumbprint, warrant options and
 * a document package. The package holds the request and, when the warrant has content, the
 * warrant. The API call runs through the service exception detector together with the
 * circulation's organization, and the returned CheckTask is the result of StartCheck.
 */
using System;
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects;
using KE.API.TransportObjects.TransportPackage;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.Ion;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class Fns534IonAsyncChecker : IDCAsyncChecker<IFnsIonDC>
    {
        public Fns534IonAsyncChecker(IAUOFromDCExtractor auoExtractor,
                                     IFnsIonManager fnsIonManager,
                                     IWarrantManager warrantManager,
                                     IExternPackageDocumentFactory externPackageDocumentFactory,
                                     ISignCertificateProvider<IFnsIonDC> signCertificateProvider,
                                     IFnsIonPayerOrganizationChecker payerOrganizationChecker,
                                     IApiServiceExceptionDetector serviceExceptionDetector,
                                     IIonMriCodeChecker ionMriCodeChecker,
                                     [NotNull]IWarrantToDCAssigner warrantToDcAssigner)
        {
            this.auoExtractor = auoExtractor;
            this.fnsIonManager = fnsIonManager;
            this.warrantManager = warrantManager;
            this.externPackageDocumentFactory = externPackageDocumentFactory;
            this.signCertificateProvider = signCertificateProvider;
            this.payerOrganizationChecker = payerOrganizationChecker;
            this.serviceExceptionDetector = serviceExceptionDetector;
            this.ionMriCodeChecker = ionMriCodeChecker;
            // A null assigner fails here at construction instead of at the first StartCheck; the
            // other dependencies are stored as given.
            this.warrantToDcAssigner = warrantToDcAssigner ?? throw new ArgumentNullException(nameof(warrantToDcAssigner));
        }

        public CheckTask StartCheck(
            IAccount account,
            IFnsIonDC dc,
            IExternDocflowApiV2Checker docflowChecker,
            bool checkAttachments)
        {
            // Runs first, so any exception from the organization or MRI-code checks ends the call
            // before a certificate or warrant is fetched.
            DoPreliminaryChecks(account, dc);
            var request = dc.GetRequest();
            var organization = FindPayerOrganization(account, request);
            var warrantInfo = warrantToDcAssigner.GetWarrantFromDCOrLocal(dc);
            // When an account matching the request's INN/KPP has an organization, the AUO is built
            // for that organization; otherwise the extractor derives it from the circulation
            // alone.
            var auo = (organization != null)
                          ? auoExtractor.GetAuo(dc, organization)
                          : auoExtractor.GetAuo(dc);
            var certificate = signCertificateProvider.GetCertificate(account, dc);
            // Only the certificate's thumbprint is sent to the API, not the certificate itself.
            var certificateInfo = new CertificateInfo(certificate.GetThumbprint());
            // warrantInfo.Flag selects the warrant option, while warrantInfo.Content (possibly
            // null) decides whether a warrant document joins the package.
            var checkOptions = GetCheckOptions(warrantInfo.Flag);
            var checkDocuments = GetCheckDocuments(request, warrantInfo.Content);
            // The docflow type "urn:docflow:fns534-ion" belongs to the same URN family as the
            // request and warrant document types built below. The detector also receives
            // dc.Organization.
            return serviceExceptionDetector.Run(() => docflowChecker.StartCheck(
                                                    account.PortalUserId,
                                                    auo,
                                                    checkDocuments,
                                                    certificateInfo,
                                                    checkOptions.Warrant,
                                                    checkOptions.Patch,
                                                    null,
                                                    null,
                                                    "urn:docflow:fns534-ion"), dc.Organization);
        }

        private List<ExternPackageDocument> GetCheckDocuments(IFnsIonRequestDocument request, IDataWithSize warrantBytes)
        {
            // The request always comes first. With warrant content the list holds two entries,
            // request then warrant; without it, only the request.
            var checkDocuments = new List<ExternPackageDocument>
                {
                    externPackageDocumentFactory.Create(
                        request,
                        "urn:document:fns534-ion-request",
                        ExternCompressionEnum.None,
                        ExternEncryptionEnum.None)
                };
            // Null content means no warrant document is sent at all, whatever the warrant flag
            // says.
            if (warrantBytes != null)
            {
                // On each call the warrant gets a fresh Guid, the URN
                // "urn:document:fns534-ion-warrant", the content type application/xml and no
                // compression or encryption. The same URN appears as WarrantDocumentType in the
                // result retriever and as TargetWarrantType in the contents updater.
                checkDocuments.Add(new ExternPackageDocument(
                                       Guid.NewGuid(),
                                       "urn:document:fns534-ion-warrant",
                                       null,
                                       "application/xml",
                                       ExternCompressionEnum.None,
                                       ExternEncryptionEnum.None,
                                       warrantBytes,
                                       false,
                                       null));
            }

            return checkDocuments;
        }

        [CanBeNull]
        private IOrganization FindPayerOrganization(IAccount account, IFnsIonRequestDocument request)
        {
            // The payer's INN/KPP from the request selects an account. If no account is suitable,
            // the null-conditional returns null and the AUO falls back to the circulation.
            var innKpp = request.GetInnKpp();
            var selector = new FnsAccountSelectorParams(innKpp);
            return fnsIonManager.FindSuitableAccount(selector, account)?.Organization;
        }

        private void DoPreliminaryChecks(IAccount account, IFnsIonDC dc)
        {
            payerOrganizationChecker.CheckOrganizationExists(dc, true);
            ionMriCodeChecker.CheckMriCode(account, dc);
        }

        private CheckOptions GetCheckOptions(NeedWarrantFlag warrantFlag)
        {
            // Maps the flag as follows: NotNeed becomes NoNeed, Need becomes Need, and any other
            // value becomes NotNeedVerify. Patching is always Off.
            return new CheckOptions
                {
                    Warrant = warrantFlag == NeedWarrantFlag.NotNeed
                                  ? CheckWarrantOption.NoNeed
                                  : warrantFlag == NeedWarrantFlag.Need
                                      ? CheckWarrantOption.Need
                                      : CheckWarrantOption.NotNeedVerify,
                    Patch = CheckPatchOption.Off
                };
        }

        private readonly IAUOFromDCExtractor auoExtractor;
        private readonly IFnsIonManager fnsIonManager;
        private readonly IWarrantManager warrantManager;
        private readonly IExternPackageDocumentFactory externPackageDocumentFactory;
        private readonly ISignCertificateProvider<IFnsIonDC> signCertificateProvider;
        private readonly IFnsIonPayerOrganizationChecker payerOrganizationChecker;
        private readonly IApiServiceExceptionDetector serviceExceptionDetector;
        private readonly IIonMriCodeChecker ionMriCodeChecker;
        private readonly IWarrantToDCAssigner warrantToDcAssigner;
    }
}
