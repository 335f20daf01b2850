/*
 * Thrown by CryptFactory.Create when asked for a cryptography type it cannot build.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport
{
	[Serializable]
	public class NotSupportedCryptographyTypeException : Exception
	{
		public NotSupportedCryptographyTypeException(string message)
			: base(message)
		{
		}
	}
}
