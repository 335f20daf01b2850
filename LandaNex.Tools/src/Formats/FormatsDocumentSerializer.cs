/*
 * Turns a stream into serialized bytes. The injected factory builds a document from the stream and
 * an optional MriCode property, and a new DocumentSerializer produces the byte array.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using TelnoVik.Formats;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class FormatsDocumentSerializer : IFormatsDocumentSerializer
    {
        private readonly IDocumentsFactory<IDocument> documentsFactory;

        public FormatsDocumentSerializer([NotNull] IDocumentsFactory<IDocument> documentsFactory)
        {
            this.documentsFactory = documentsFactory ?? throw new ArgumentNullException(nameof(documentsFactory));
        }

        public byte[] GetSerialized(Stream stream, string mri)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            var classifiedDocument = documentsFactory.Create(stream, GetMriCodeProperty(mri));
            // A fresh serializer is created on every call, so no serializer state is shared
            // between calls.
            return new DocumentSerializer<IDocument>().Serialize(classifiedDocument);
        }

        private System.Collections.Generic.IEnumerable<PropEntry> GetMriCodeProperty(string mri)
        {
            // Only null skips the property; an empty or whitespace mri is still passed on as an
            // MriCode entry.
            if (mri == null)
            {
                return System.Linq.Enumerable.Empty<PropEntry>();
            }

            var propEntries = new[]
                              {
                                  new PropEntry("MriCode", mri),
                              };
            return propEntries;
        }
    }
}
