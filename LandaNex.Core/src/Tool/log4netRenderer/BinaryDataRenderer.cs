/*
 * Provides two log4net renderers for BinaryData. One writes only the length. The other also writes
 * the data to a numbered .bin file under the temp directory and prints that file's path.
 */
using System.IO;

using log4net.ObjectRenderer;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service;

using File = TelnoVik.GARLENOR.Core.File;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.log4netRenderer
{
	public class BinaryDataRenderer : IObjectRenderer
	{
		#region IObjectRenderer Members

		public void RenderObject(RendererMap rendererMap, object obj, TextWriter writer)
		{
			// Any object that is not BinaryData makes this cast throw InvalidCastException.
			var data = (BinaryData) obj;
			writer.WriteLine(string.Format("BinaryData, length = {0}", data.Length));
		}

		#endregion
	}

	public class BinaryDataToFileRenderer : IObjectRenderer
	{
		#region IObjectRenderer Members

		public void RenderObject(RendererMap rendererMap, object obj, TextWriter writer)
		{
			var data = (BinaryData) obj;
			var file = new File(GetTempFileName());
			// Every rendering writes a new file, so each logged BinaryData leaves a dump on disk.
			file.Write(data);
			writer.WriteLine(string.Format("BinaryData, length = {0}, dumped to {1}", data.Length, file.FullPath));
		}

		#endregion

		/// <summary>
		/// Names are zero-padded to eight digits: counter 42 gives "00000042.bin" in
		/// %TEMP%\LandaNex.log.
		/// </summary>
		private static string GetTempFileName()
		{
			string folderName = Path.Combine(Path.GetTempPath(), "LandaNex.log\\");
			string fileName = fileCounter.ToString();
			fileCounter++;
			// Counters with eight or more digits are used as they are, without padding.
			while(fileName.Length < 8)
				fileName = "0" + fileName;
			fileName += ".bin";

			return Path.Combine(folderName, fileName);
		}

		/// <summary>
		/// Static and starting at 0 in each process, so numbering restarts with every run.
		/// </summary>
		private static int fileCounter;
	}
}
