/*
 * Builds the CheckRequestDTO for a Fns534Submission dc. Documents come from
 * IFns534SubmissionCheckDocumentsCreator, and the meta info holds recipient codes from
 * IFns534SubmissionRecipientsRetriever. The organization id is read from the dc, and the signing
 * thumbprint comes from IPermissionSignCertificateProvider for the dc's account. Patching is
 * requested with FnsPatchSigner set to true.
 */
using System;
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Submission.Checking;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public class Fns534SubmissionCheckRequestCreator : IFns534SubmissionCheckRequestCreator
    {
        private readonly IFns534SubmissionCheckDocumentsCreator fns534SubmissionCheckDocumentsCreator;
        private readonly IPermissionSignCertificateProvider signCertificateProvider;
        private readonly IFns534SubmissionRecipientsRetriever recipientsRetriever;

        public Fns534SubmissionCheckRequestCreator([NotNull] IFns534SubmissionCheckDocumentsCreator fns534SubmissionCheckDocumentsCreator, [NotNull] IPermissionSignCertificateProvider signCertificateProvider, [NotNull] IFns534SubmissionRecipientsRetriever recipientsRetriever)
        {
            this.fns534SubmissionCheckDocumentsCreator = fns534SubmissionCheckDocumentsCreator ?? throw new ArgumentNullException(nameof(fns534SubmissionCheckDocumentsCreator));
            this.signCertificateProvider = signCertificateProvider ?? throw new ArgumentNullException(nameof(signCertificateProvider));
            this.recipientsRetriever = recipientsRetriever ?? throw new ArgumentNullException(nameof(recipientsRetriever));
        }

        /// <summary>
        /// Only a null dc is checked up front. The initializer evaluates in written order:
        /// documents, meta info, organization id, then thumbprint. So a dc without an Organization
        /// throws only after the documents creator and the recipients retriever have already been
        /// called.
        /// </summary>
        public CheckRequestDTO CreateFor(IFns534SubmissionDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            return new CheckRequestDTO
                {
                    Documents = CreateCheckDocuments(dc),
                    MetaInfo = GetMetaInfo(dc),
                    OrganizationId = GetOrganizationId(dc),
                    SignCertificateThumbprint = GetSignCertificateThumbprint(dc),
                    PatchingParameters = new PatchingParametersDTO
                        {
                            FnsPatchSigner = true
                        }
                };
        }

        private CheckDocumentDTO[] CreateCheckDocuments(IFns534SubmissionDC dc)
        {
            return fns534SubmissionCheckDocumentsCreator.CreateCheckDocuments(dc);
        }

        /// <summary>
        /// IfnsCode is always written, even when empty or null. MriCode is added only when it
        /// contains non-whitespace text, so an MriCode of "   " leaves IfnsCode as the only key.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> GetMetaInfo(IFns534SubmissionDC dc)
        {
            var data = new System.Collections.Generic.Dictionary<string, string>();
            var recipients = this.recipientsRetriever.GetRecipientsForCheckService(dc.GetAccount(), dc);
            data["IfnsCode"] = recipients.IfnsCode;
            if(!string.IsNullOrWhiteSpace(recipients.MriCode))
                data["MriCode"] = recipients.MriCode;

            return data;
        }

        /// <summary>
        /// A missing Organization throws ArgumentException with a fixed message instead of a null
        /// reference error.
        /// </summary>
        private Guid GetOrganizationId(IFns534SubmissionDC dc)
        {
            if(dc.Organization == null)
                throw new ArgumentException("Документообороту не назначена организация");

            return dc.Organization.OrganizationId;
        }

        /// <summary>
        /// The account is taken from the dc and passed to the provider together with the dc; the
        /// thumbprint comes from GetThumbprint on the returned certificate.
        /// </summary>
        private string GetSignCertificateThumbprint(IFns534SubmissionDC dc)
        {
            return signCertificateProvider.GetCertificate(dc.GetAccount(), dc).GetThumbprint();
        }
    }
}
