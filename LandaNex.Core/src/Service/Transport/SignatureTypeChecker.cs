/*
 * Checks a signature type against a fixed allowed list and throws WrongSignaturesException when
 * the type is absent. Instances come only from the two factories. One allows the inspection,
 * organization and provider types; the other allows the PFR bookkeeper, chief and PFR
 * representative types.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public class SignatureTypeChecker : ISignatureTypeChecker
	{
		private SignatureTypeChecker([NotNull] params SignatureType[] signatureTypes)
		{
			if(signatureTypes == null)
				throw new System.ArgumentNullException("signatureTypes");
			this.signatureTypes = signatureTypes.ToList();
		}

		[CanBeNull]
		public void Check(SignatureType signatureType)
		{
			// Membership uses List.Contains, so SignatureType equality decides what matches.
			if(!signatureTypes.Contains(signatureType))
				throw new WrongSignaturesException("Неизвестный подписант. Не удалось получить субъект подписи по типу подписи " + signatureType.Name);
		}

		public static ISignatureTypeChecker CreateCommon()
		{
			return new SignatureTypeChecker(SignatureTypes.Inspection, SignatureTypes.Organization, SignatureTypes.Provider);
		}

		public static ISignatureTypeChecker CreatePfr()
		{
			return new SignatureTypeChecker(SignatureTypes.PFRBookkeeper, SignatureTypes.Chief, SignatureTypes.PFRRepresentative);
		}

		private readonly List<SignatureType> signatureTypes;
	}
}
