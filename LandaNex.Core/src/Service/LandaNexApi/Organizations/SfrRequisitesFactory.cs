/*
 * Builds SFR requisites that carry only a signing certificate. A null certificate leaves
 * SignCertificate null; otherwise its serialized form goes into RawData of a new CertificateDto.
 */
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations
{
    public class SfrRequisitesFactory : ISfrRequisitesFactory
    {
        public SfrRequisites Create(Certificate certificate)
        {
            return new SfrRequisites
                {
                    SignCertificate = certificate == null
                        ? null
                        : new CertificateDto
                        {
                            RawData = certificate.Serialize(),
                        },
                };
        }
    }
}
