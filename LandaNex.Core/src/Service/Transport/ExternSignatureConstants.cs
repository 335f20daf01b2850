/*
 * Ready-made signature infos that pair a signature type with its signer: the organization type
 * with the user, and the provider type with the operator.
 */
using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public static class ExternSignatureConstants
	{
		public static readonly ExternSignatureInfo Organiztion = new ExternSignatureInfo(Format4Constants.SignatureTypes.Organization, ExternSignerEnum.User);

		public static readonly ExternSignatureInfo Provider = new ExternSignatureInfo(Format4Constants.SignatureTypes.Provider, ExternSignerEnum.Operator);
	}
}
