/*
 * Holds a document's content in compressed form, together with where it is stored and how it was
 * compressed. Values are set once in the constructor and only read afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    [Immutable]
    public class DocumentContentInfo
    {
        public DocumentContentInfo([NotNull] Guid documentId, [NotNull] byte[] compressedContent, DocumentContentLocation location, DocumentContentCompression compression)
        {
            id = documentId;
            // The array reference is stored as given, and CompressedContent returns that same
            // array, so callers must not modify it if the object is to stay unchanged.
            this.compressedContent = compressedContent;
            this.location = location;
            this.compression = compression;
        }

        /// <summary>
        /// Parameterless constructor for NHibernate only; fields stay at their defaults until the
        /// mapper populates them.
        /// </summary>
        [OnlyForNHibernate]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected DocumentContentInfo()
        {
        }

        public Guid Id
        {
            get { return id; }
        }

        public byte[] CompressedContent
        {
            get { return compressedContent; }
        }

        public DocumentContentLocation Location
        {
            get { return location; }
        }

        public DocumentContentCompression Compression
        {
            get { return compression; }
        }

        private readonly Guid id;
        private readonly byte[] compressedContent;
        private readonly DocumentContentLocation location;
        private readonly DocumentContentCompression compression;
    }
}
