using System;
using System.IO;
using System.Linq;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// The file names a document is saved and exported under. A name without the given extension
    /// gets it appended; characters a file name cannot hold become '_'.
    /// </summary>
    public class FilenameInfo
    {
        public FilenameInfo([CanBeNull] string saveFilename)
            : this(saveFilename, saveFilename)
        {
        }

        public FilenameInfo([CanBeNull] string saveFilename, [CanBeNull] string exportFilename)
        {
            this.saveFilename = saveFilename;
            this.exportFilename = exportFilename;
        }

        /// <summary>
        /// Example: "NO_RASCH" with "xml" gives "NO_RASCH.xml", and so does "NO_RASCH.xml". An empty
        /// name stays empty, so callers can tell there is nothing to save.
        /// </summary>
        [NotNull]
        public string GetSaveFilename([CanBeNull] string extension)
        {
            return MakeFilename(saveFilename, extension);
        }

        [NotNull]
        public string GetExportFilename([CanBeNull] string extension)
        {
            return MakeFilename(exportFilename, extension);
        }

        private static string MakeFilename([CanBeNull] string name, [CanBeNull] string extension)
        {
            if(string.IsNullOrEmpty(name))
                return "";
            var filename = new string(name.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
            if(string.IsNullOrEmpty(extension) || filename.EndsWith("." + extension, StringComparison.OrdinalIgnoreCase))
                return filename;
            return filename + "." + extension;
        }

        [CanBeNull] private readonly string saveFilename;
        [CanBeNull] private readonly string exportFilename;
        private static readonly char[] invalidChars = Path.GetInvalidFileNameChars();
    }
}
