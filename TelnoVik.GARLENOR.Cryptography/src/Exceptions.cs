/*
 * Defines the library's exception types for key lookup, encryption, decryption, wrong-recipient,
 * signature verification and signing failures. Each derives from CryptException except
 * PrivateKeyNotFoundException, which derives from KeyNotFoundException. Each parameterless
 * constructor supplies a fixed default message, and the constructors taking only an inner
 * exception reuse that message, so callers can wrap a lower-level error without writing text.
 * Every class is marked [Serializable] and forwards a (SerializationInfo, StreamingContext)
 * constructor to its base so instances can be rebuilt when deserialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TelnoVik.GARLENOR.Cryptography
{
	#region KeyNotFoundException and PrivateKeyNotFoundException
	/// <summary>
	/// Inside this namespace the name resolves to this class rather than to
	/// System.Collections.Generic.KeyNotFoundException, which the using directive also brings in.
	/// Catching it also catches PrivateKeyNotFoundException.
	/// </summary>
	[Serializable]
	public class KeyNotFoundException : CryptException
	{
		/// <summary>
		/// Protected here, unlike most siblings, so only derived types and the serialization
		/// runtime can call it.
		/// </summary>
		protected KeyNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public KeyNotFoundException()
			: base("Ключ не найден")
		{
		}

		public KeyNotFoundException(string message)
			: base(message)
		{
		}

		public KeyNotFoundException(string message, Exception innerException) 
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Derives from KeyNotFoundException, so existing handlers for missing keys also receive
	/// missing private keys.
	/// </summary>
	[Serializable]
	public class PrivateKeyNotFoundException : KeyNotFoundException
	{
		private const string defaultMessage = "Закрытый ключ не найден";

		public PrivateKeyNotFoundException()
			:this(defaultMessage)
		{
		}

		public PrivateKeyNotFoundException(string message)
			: base(message)
		{
		}

		public PrivateKeyNotFoundException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public PrivateKeyNotFoundException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion

	#region Encryption exceptions
	[Serializable]
	public class EncryptionException : CryptException
	{
		private const string defaultMessage = "Ошибка при шифровании данных";

		public EncryptionException()
			: this(defaultMessage)
		{
		}

		/// <summary>
		/// Wraps a lower-level failure under the default message, keeping the original as
		/// InnerException for diagnostics.
		/// </summary>
		public EncryptionException(Exception innerException)
			: this(defaultMessage, innerException)
		{
		}

		public EncryptionException(string message)
			: base(message)
		{
		}

		public EncryptionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public EncryptionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion

	#region Decryption Exceptions
	[Serializable]
	public class DecryptionException : CryptException
	{
		private const string defaultMessage = "Ошибка при дешифровании данных";

		public DecryptionException()
			: this(defaultMessage)
		{
		}

		public DecryptionException(Exception innerException)
			: this(defaultMessage, innerException)
		{
		}

		public DecryptionException(string message)
			: base(message)
		{
		}

		public DecryptionException(string message, Exception exception) 
			: base(message, exception)
		{
		}

		public DecryptionException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

	}

	/// <summary>
	/// Derives from CryptException directly, not from DecryptionException, so a catch block for
	/// DecryptionException does not intercept it and needs its own handler.
	/// </summary>
	[Serializable]
	public class WrongRecipientException : CryptException
	{
		private const string defaultMessage = "Данные зашифрованы в адрес другого получателя";

		public WrongRecipientException()
			: this(defaultMessage)
		{
		}

		public WrongRecipientException(Exception innerException)
			: this(defaultMessage, innerException)
		{
		}

		public WrongRecipientException(string message)
			: base(message)
		{
		}

		public WrongRecipientException(string message, Exception exception)
			: base(message, exception)
		{
		}

		public WrongRecipientException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion

	#region WrongSignaturesException
	[Serializable]
	public class WrongSignaturesException : CryptException
	{
		private const string defaultMessage = "Неверная подпись";

		/// <summary>
		/// The deserialization constructor is protected here, and the parameterless one calls base
		/// directly instead of chaining through this(message); both paths give the same message.
		/// </summary>
		protected WrongSignaturesException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public WrongSignaturesException()
			: base(defaultMessage)
		{
		}

		public WrongSignaturesException(string message)
			: base(message)
		{
		}

		public WrongSignaturesException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public WrongSignaturesException(Exception innerException)
			: base(defaultMessage, innerException)
		{
		}
	}
	#endregion

	#region SignatureException
	[Serializable]
	public class SignatureException : CryptException
	{
		private const string defaultMessage = "Не удалось подписать данные";
		
		public SignatureException(string message)
			: base(message)
		{
		}

		public SignatureException()
			: this(defaultMessage)
		{
		}

		public SignatureException(Exception innerException)
			: this(defaultMessage, innerException)
		{
		}

		public SignatureException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public SignatureException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
	#endregion
}
