/*
 * Converts an export configuration certificate type into a document signature type. The conversion
 * works in one direction only: the reverse direction throws NotSupportedException.
 */
using System;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.TypeConversion
{
    internal class SignatureTypeCertificateTypeConverter : ITypeConverter<SignatureType, ExportCertificateTypes>
    {
        public ExportCertificateTypes ConvertFromType(SignatureType signatureType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each named certificate type maps to the matching static signature type.
        /// </summary>
        public SignatureType ConvertToType(ExportCertificateTypes certificateType)
        {
            switch (certificateType)
            {
            // None has no matching signature type, so callers receive null and must handle it.
            case ExportCertificateTypes.None:
                return null;
            case ExportCertificateTypes.Chief:
                return SignatureTypes.Chief;
            case ExportCertificateTypes.Inspection:
                return SignatureTypes.Inspection;
            case ExportCertificateTypes.Organization:
                return SignatureTypes.Organization;
            case ExportCertificateTypes.PfrRepresentative:
                return SignatureTypes.PFRRepresentative;
            case ExportCertificateTypes.PfrBookkeeper:
                return SignatureTypes.PFRBookkeeper;
            case ExportCertificateTypes.Provider:
                return SignatureTypes.Provider;
            // Any value outside the listed cases, such as an integer cast to the enum, throws
            // ArgumentOutOfRangeException.
            default:
                throw new ArgumentOutOfRangeException("certificateType");
            }
        }
    }
}
