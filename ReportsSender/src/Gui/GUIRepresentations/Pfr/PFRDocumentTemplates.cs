/*
 * Formats file names as an indented dash list with one name per line. An empty array gives an
 * empty string, and a null array throws ArgumentNullException.
 */
using System;
using System.Text;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Pfr
{
    internal static class PFRDocumentTemplates
    {
        public static string MakeList([NotNull] params string[] filenames)
        {
            if(filenames == null)
                throw new ArgumentNullException("filenames");
            var sb = new StringBuilder();
            foreach(var filename in filenames)
                sb.Append("  - " + filename).AppendLine();
            return sb.ToString();
        }
    }
}
