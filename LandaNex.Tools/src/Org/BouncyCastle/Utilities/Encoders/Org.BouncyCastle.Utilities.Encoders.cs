/*
 * Contracts for byte encoding. Encoders write to a stream and return an int count. Translators
 * work on blocks whose sizes the two getters report, reading from an input range and writing into
 * a caller buffer starting at outOff.
 */
using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
	public interface IEncoder
	{
		int Encode(byte[] data, int off, int length, Stream outStream);
		int Decode(byte[] data, int off, int length, Stream outStream);
		int DecodeString(string data, Stream outStream);
	}

	public interface ITranslator
	{
		int GetEncodedBlockSize();

		int Encode(byte[] input, int inOff, int length, byte[] outBytes, int outOff);

		int GetDecodedBlockSize();

		/// <returns>the number of bytes produced.</returns>
		int Decode(byte[] input, int inOff, int length, byte[] outBytes, int outOff);
	}
}
