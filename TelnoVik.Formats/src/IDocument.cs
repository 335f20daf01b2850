/*
 * Minimal shape of a document: its Gfv number, document type and extra property entries.
 */
using System.Collections.Generic;

using Kontur.FormsClassification;

namespace TelnoVik.Formats
{
    public interface IDocument
    {
        int Gfv { get; }
        DocumentType DocType { get; }

        List<PropEntry> AdditionalProperties { get; }
    }
}
