/*
 * Signals malformed PKCS data; it derives from Exception, not CryptException, so handlers for the
 * library's other exceptions do not catch it.
 */
using System;

namespace TelnoVik.GARLENOR.Cryptography.PKCS
{
	[Serializable]
	public class BadFormatException : Exception
	{
		public const string defaultMessage = "Ошибка при работе с PKCS-данными";

		public BadFormatException()
			:this(defaultMessage)
		{
		}

		public BadFormatException(string message)
			: base(message)
		{
		}

		public BadFormatException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
