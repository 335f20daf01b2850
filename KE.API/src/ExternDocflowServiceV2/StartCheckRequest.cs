/*
 * Filled by ExternDocflowApiV2Checker.StartCheck: account ids from the AUO, documents always as a
 * list, signatures null when none were given.
 */
using System;
using System.Collections.Generic;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// The body of a check's start.
    /// </summary>
    public class StartCheckRequest
    {
        public Guid Abonent { get; set; }

        public Guid User { get; set; }

        public Guid Organization { get; set; }

        /// <summary>
        /// A plain string here, passed through as the caller gave it.
        /// </summary>
        public string DocflowType { get; set; }

        public List<ExternPackageDocument> Documents { get; set; }

        public List<ExternPackageSignature> Signatures { get; set; }

        public CertificateInfo SenderCertificate { get; set; }

        /// <summary>
        /// In a request only NoCheck, Need, NoNeed or NotNeedVerify apply.
        /// </summary>
        public CheckWarrantOption Warrant { get; set; }

        public CheckPatchOption Patch { get; set; }

        public Requisites Requisites { get; set; }
    }
}
