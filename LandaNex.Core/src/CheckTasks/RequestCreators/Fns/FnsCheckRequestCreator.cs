/*
 * Builds a check request for an FNS 534 report circulation. It gathers the check documents, the
 * IFNS and optional MRI codes, the organization id and the signing certificate thumbprint from
 * three injected collaborators, and turns on signer patching. CreateFor is the single public entry
 * point and keeps no state between calls.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.ExternApi.SignCertificateProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns
{
    public class FnsCheckRequestCreator : IFnsCheckRequestCreator
    {
        /// <summary>
        /// Null dependencies are rejected here, so the private helpers use the fields without
        /// checking them.
        /// </summary>
        public FnsCheckRequestCreator(
            [NotNull] IFnsCheckDocumentsCreator fnsCheckDocumentsCreator,
            [NotNull] ISignCertificateProvider<IFns534ReportDC> signCertificateProvider,
            [NotNull] IFns534ReportRecipientsRetriever recipientsRetriever)
        {
            if(fnsCheckDocumentsCreator == null)
                throw new ArgumentNullException("fnsCheckDocumentsCreator");
            if(signCertificateProvider == null)
                throw new ArgumentNullException("signCertificateProvider");
            if(recipientsRetriever == null)
                throw new ArgumentNullException("recipientsRetriever");

            this.fnsCheckDocumentsCreator = fnsCheckDocumentsCreator;
            this.signCertificateProvider = signCertificateProvider;
            this.recipientsRetriever = recipientsRetriever;
        }

        /// <summary>
        /// Only the null-dc check is done up front. An exception from any helper or collaborator
        /// propagates, and no partial request is returned.
        /// </summary>
        public CheckRequestDTO CreateFor(IFns534ReportDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            // Each part of the request is built in the order the properties are listed, so
            // document uploads happen before a missing organization is detected and before the
            // certificate lookup.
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

        private CheckDocumentDTO[] CreateCheckDocuments(IFns534ReportDC dc)
        {
            // The array comes straight from the documents creator, with no copying or filtering
            // here.
            return fnsCheckDocumentsCreator.CreateFor(dc);
        }

        private Dictionary<string, string> GetMetaInfo(IFns534ReportDC dc)
        {
            // A new dictionary is built on every call, so callers may change the returned map
            // freely.
            Dictionary<string, string> metaFor = new Dictionary<string, string>();

            // Recipients are resolved for the account that owns this same circulation. The
            // certificate lookup below uses that account too.
            var recipients = recipientsRetriever.GetRecipientsForCheckService(dc.GetAccount(), dc);

            // ReSharper disable once AssignNullToNotNullAttribute
            metaFor["IfnsCode"] = recipients.IfnsCode;

            // IfnsCode is always written, even if it is null or empty, but MriCode is added only
            // when it has non-blank text. For example, an MriCode of "  " yields a map that holds
            // only IfnsCode.
            if(!string.IsNullOrWhiteSpace(recipients.MriCode))
                // ReSharper disable once AssignNullToNotNullAttribute
                metaFor["MriCode"] = recipients.MriCode;

            return metaFor;
        }

        private Guid GetOrganizationId(IFns534ReportDC dc)
        {
            // A circulation without an organization is rejected, because the request needs the
            // organization id.
            if(dc.Organization == null)
                throw new ArgumentException("Документообороту не назначена организация");
            return dc.Organization.OrganizationId;
        }

        private string GetSignCertificateThumbprint(IFns534ReportDC dc)
        {
            // Throws if the provider returns no certificate, since GetThumbprint is called without
            // a check.
            return signCertificateProvider.GetCertificate(dc.GetAccount(), dc).GetThumbprint();
        }

        /// <summary>
        /// These three fields are assigned once in the constructor and are never null after it.
        /// </summary>
        private readonly IFnsCheckDocumentsCreator fnsCheckDocumentsCreator;
        private readonly ISignCertificateProvider<IFns534ReportDC> signCertificateProvider;
        private readonly IFns534ReportRecipientsRetriever recipientsRetriever;
    }
}
