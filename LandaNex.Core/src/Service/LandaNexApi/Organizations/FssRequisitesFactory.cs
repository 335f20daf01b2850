/*
 * Packs a registration number and an optional certificate into the API's FssRequisites. The
 * registration number is passed through unchecked. The certificate is carried as its serialized
 * raw bytes, and a null certificate leaves SignCertificate null rather than creating an empty DTO.
 */
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;

using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations
{
    public class FssRequisitesFactory : IFssRequisitesFactory
    {
        public FssRequisites Create(string registrationNumber, Certificate certificate)
        {
            return new FssRequisites
                {
                    RegistrationNumber = registrationNumber,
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
