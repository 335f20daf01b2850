/*
 * Writes an exported file into a directory and then writes each non-null certificate next to it as
 * a .cer file.
 */
using System.IO;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

using Directory = TelnoVik.GARLENOR.Core.Directory;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Exporters
{
    public class FileSystemContentExporter : IContentExporter
	{
		public FileSystemContentExporter(Directory directory)
		{
			this.directory = directory;
			PropertyValueSanitizer = new FileSystemTextSanitizer();
		}

		public void Export(string filename, IDataWithSize content, IDataWithSize[] certificateContents)
		{
			var file = directory.GetFile(filename);
			using(var stream = content.GetStream())
				stream.WriteToFile(file);
			for(var i = 0; i < certificateContents.Length; ++i)
			{
				if(certificateContents[i] == null)
					continue;
				// The first certificate takes the file's name with its extension replaced, and
				// later ones get their index appended. Example: "report.xml" with three
				// certificates gives "report.cer", "report(1).cer" and "report(2).cer". If index 0
				// is null, no "report.cer" is written, but the others keep their index names.
				var certificateFileName = i > 0 ? string.Format("{0}({1}){2}", Path.GetFileNameWithoutExtension(file.Name), i, DefaultCertificateExtesion) : Path.ChangeExtension(file.Name, DefaultCertificateExtesion);
				// The certificate goes into the file's own directory, which is the same as the
				// exporter's directory unless filename holds a subpath.
				var certificateFile = file.Directory.GetFile(certificateFileName);
				using(var stream = certificateContents[i].GetStream())
					stream.WriteToFile(certificateFile);
			}
		}

		public ITextSanitizer PropertyValueSanitizer { get; }

		private const string DefaultCertificateExtesion = ".cer";

		private readonly Directory directory;
	}
}
