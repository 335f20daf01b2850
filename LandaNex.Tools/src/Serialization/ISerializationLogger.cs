/*
 * Logging for serialization: the Debug overloads take data as IData, IDataWithSize or a byte array
 * together with its Encoding, alongside plain Debug, Info and Error messages.
 */
using System;
using System.Text;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Serialization
{
	public interface ISerializationLogger
	{
		void Debug(IData data, Encoding encoding);
		void Debug(IDataWithSize data, Encoding encoding);
		void Debug(byte[] data, Encoding encoding);
		void Debug(string message);
		void Info(string message);
		/// <summary>
		/// The exception parameter defaults to null, so message-only calls compile.
		/// </summary>
		void Error(string message, Exception exception = null);
	}
}
