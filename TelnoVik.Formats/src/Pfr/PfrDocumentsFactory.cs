/*
 * Builds pension-fund documents through the typed factory base and decides the name a pension-fund
 * report is filed under, taking the name written in the document before the caller's properties.
 */
using System.Collections.Generic;

using Kontur.FormsClassification.Core;

using TelnoVik.GARLENOR.DOM.Documents.PFR;

namespace TelnoVik.Formats.Pfr
{
    public class PfrDocumentsFactory : TypedDocumentsFactory<PfrDocument>
    {
        public PfrDocumentsFactory(IClassificationProvider classificationProvider)
            : base(classificationProvider)
        {
        }

        /// <summary>
        /// The name written in the file wins; otherwise the caller's "Filename" property is used.
        /// </summary>
        public static string GetFilename(IPFRDocument document, IEnumerable<PropEntry> inputProperties)
        {
            if (!string.IsNullOrEmpty(document.FileName))
                return document.FileName;
            // A null property list skips the lookup and gives null, which then throws below just
            // as an empty name does.
            var fileName = inputProperties == null ? null : inputProperties.GetValueOrDefault("Filename");
            if (string.IsNullOrEmpty(fileName))
                throw new PFRFileNameNotFoundException("Имя файла не указано ни в отчете, ни во входных свойствах");
            return fileName;
        }
    }
}
