using Kontur.LandaNex.Api.Client.V1.Common.POCOs;

namespace Kontur.LandaNex.Api.Client.V1.ControllingUnits.POCOs
{
    /// <summary>
    /// A controlling unit; Certificates are its encryption certificates.
    /// </summary>
    public class ControllingUnitDTO
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public ControllingUnitType Type { get; set; }

        public bool IsActive { get; set; }

        public CertificateDto[] Certificates { get; set; }
    }
}
