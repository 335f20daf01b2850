using System;

using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

using Newtonsoft.Json;

namespace Kontur.LandaNex.Api.Client.V1.Organizations.POCOs
{
    /// <summary>
    /// An organization of an account with its requisites for each kind of recipient. As a change (PATCH) it
    /// carries only the fields to change: nulls, an empty Id and a false IsMainOrg are not sent.
    /// </summary>
    public class OrganizationDto
    {
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Guid Id { get; set; }

        public string Inn { get; set; }

        public string Kpp { get; set; }

        public string InnKppInnFl { get; set; }

        public string FullName { get; set; }

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool IsMainOrg { get; set; }

        public CertificateDto Certificate { get; set; }

        public StatRequisites StatRequisites { get; set; }

        public PfrRequisites PfrRequisites { get; set; }

        public FssRequisites FssRequisites { get; set; }

        public SfrRequisites SfrRequisites { get; set; }
    }
}
