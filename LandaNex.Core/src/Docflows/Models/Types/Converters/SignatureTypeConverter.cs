/*
 * Maps a signature type string to a LandaNexSignatureType, choosing one of two mapping tables by
 * docflow kind: one for DCType.Pfr and one for every other kind. In both tables the organization
 * and provider representative strings map to their own members, and both CU representative strings
 * collapse to one member.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types.Converters
{
    public class SignatureTypeConverter : ISignatureTypeConverter
    {
        public LandaNexSignatureType ToLandaNexSignatureType(DCType dcType, string typeString)
        {
            switch(dcType)
            {
            case DCType.Pfr:
                return ToPfrLandaNexSignatureType(typeString);
            // Every DCType other than Pfr, including any with no case here, uses the non-Pfr
            // table; for example, DCType.Fss with the cu-local-representative string returns
            // Inspection.
            default:
                return ToNonPfrLandaNexSignatureType(typeString);
            }
        }

        private LandaNexSignatureType ToNonPfrLandaNexSignatureType(string typeString)
        {
            if(typeString == SignatureType.OrganizationRepresentative)
                return LandaNexSignatureType.NonPfrSignatureType.Organization;
            if(typeString == SignatureType.ProviderRepresentative)
                return LandaNexSignatureType.NonPfrSignatureType.Provider;
            if(typeString == SignatureType.CURepresentative || typeString == SignatureType.CULocalRepresentative)
                return LandaNexSignatureType.NonPfrSignatureType.Inspection;
            // Unknown and null strings throw ArgumentException instead of falling back to a
            // default member.
            throw new ArgumentException("Неизвестный тип подписи '" + typeString + "'", nameof(typeString));
        }

        private LandaNexSignatureType ToPfrLandaNexSignatureType(string typeString)
        {
            if(typeString == SignatureType.OrganizationRepresentative)
                return LandaNexSignatureType.PfrSignatureType.Chief;
            if(typeString == SignatureType.ProviderRepresentative)
                return LandaNexSignatureType.PfrSignatureType.PFRBookkeeper;
            if(typeString == SignatureType.CURepresentative || typeString == SignatureType.CULocalRepresentative)
                return LandaNexSignatureType.PfrSignatureType.PFRRepresentative;
            throw new ArgumentException("Неизвестный тип подписи '" + typeString + "'", nameof(typeString));
        }
    }
}
