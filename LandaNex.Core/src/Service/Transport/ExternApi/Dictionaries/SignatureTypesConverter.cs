/*
 * Maps extern signer kinds to format-4 signature-type names.
 */
using System.Collections.Generic;
using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public class SignatureTypesConverter : ExternParamsConverter<ExternSignerEnum, string>
    {
        public SignatureTypesConverter() : base(dictionary)
        {
        }

        /// <summary>
        /// Both ControllingAgency and ControllingAgencyProvider map to the inspection name. The
        /// format-4 side therefore loses that distinction, and a reverse lookup from the inspection
        /// name cannot tell which of the two was meant.
        /// </summary>
        private static readonly IDictionary<ExternSignerEnum, string> dictionary =
			new Dictionary<ExternSignerEnum, string>
            {
				{ ExternSignerEnum.Organization, Format4Constants.SignatureTypes.Organization.Name },
				{ ExternSignerEnum.Provider, Format4Constants.SignatureTypes.Provider.Name },
				{ ExternSignerEnum.ControllingAgency, Format4Constants.SignatureTypes.Inspection.Name },
				{ ExternSignerEnum.ControllingAgencyProvider, Format4Constants.SignatureTypes.Inspection.Name }
            };
    }
}
