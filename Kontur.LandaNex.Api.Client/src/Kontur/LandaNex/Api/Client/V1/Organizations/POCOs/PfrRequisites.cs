/*
 * The PfrRequisites of an OrganizationDto. It holds several registration numbers and a nullable
 * AgreementDate. NeedsRegistration is a plain bool, which is false when absent from the JSON.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.Organizations.POCOs
{
    public class PfrRequisites
    {
        public string[] RegNumbers { get; set; }

        public string AgreementNumber { get; set; }

        public DateTime? AgreementDate { get; set; }

        public string UpfrCode { get; set; }

        public CertificateDto ChiefCertificate { get; set; }

        public bool NeedsRegistration { get; set; }

        public string WhyNeedsRegistration { get; set; }
    }
}
