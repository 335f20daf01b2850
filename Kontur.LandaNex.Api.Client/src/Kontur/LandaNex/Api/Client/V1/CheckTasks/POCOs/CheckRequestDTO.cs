using System;
using System.Collections.Generic;

namespace Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs
{
    /// <summary>
    /// What to check: the documents (on the drive), the organization and the certificate the report is signed with.
    /// </summary>
    public class CheckRequestDTO
    {
        public CheckDocumentDTO[] Documents { get; set; }

        public Dictionary<string, string> MetaInfo { get; set; }

        public Guid OrganizationId { get; set; }

        public string SignCertificateThumbprint { get; set; }

        public PatchingParametersDTO PatchingParameters { get; set; }
    }
}
