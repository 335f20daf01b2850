using System.IO;

namespace TelnoVik.GARLENOR.Channel.Compression
{
	/// <summary>
	/// Reading gives an entry of a tar that is itself the named entry of the outer tar, as in a
	/// group of packages.
	/// </summary>
	public class TarTarUnarchivingStream : TarUnarchivingStream
	{
		public TarTarUnarchivingStream(Stream inputStream, string filename, FilenamePattern innerFilenamePattern)
			: base(new MemoryStream(new TarUnarchivingStream(inputStream, new ExactFilenamePattern(filename)).ReadToEnd()), innerFilenamePattern)
		{
		}
	}
}
