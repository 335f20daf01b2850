/*
 * Builds the PFR requisites sent to the API from a UPFR code, registration numbers and an optional
 * chief certificate. The agreement date and number are always DateTime.MinValue and an empty
 * string. A null certificate leaves ChiefCertificate null; otherwise the certificate's serialized
 * form goes into RawData of a new CertificateDto.
 */
using Kontur.LandaNex.Api.Client.V1.Common.POCOs;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations
{
    public class PfrRequisitesFactory : IPfrRequisitesFactory
    {
        public PfrRequisites Create(string upfrCode, string[] regNumbers, Certificate certificate)
        {
            return new PfrRequisites
                {
                    AgreementDate = System.DateTime.MinValue,
                    AgreementNumber = string.Empty,
                    RegNumbers = regNumbers,
                    UpfrCode = upfrCode,
                    ChiefCertificate = certificate == null
                        ? null
                        : new CertificateDto
                        {
                            RawData = certificate.Serialize(),
                        },
                };
        }
    }
}
