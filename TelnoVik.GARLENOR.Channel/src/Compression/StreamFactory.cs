using System.IO;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Wraps a stream in a converting stream.
	/// </summary>
	public abstract class StreamFactory
	{
		public abstract Stream Create(Stream inputStream);
	}
}
