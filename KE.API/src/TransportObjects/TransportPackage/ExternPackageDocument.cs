using System;
using System.IO;

using KE.API.ExternDocflowServiceV2.DocumentDescriptions;

using Newtonsoft.Json;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.TransportObjects.TransportPackage
{
    /// <summary>
    /// A document of a transport package. Content is what goes on the wire: compressed and encrypted as
    /// CompressionType and EncryptionType say.
    /// </summary>
    public class ExternPackageDocument
    {
        public ExternPackageDocument()
        {
        }

        public ExternPackageDocument(Guid id, string type, string filename, string contentType, ExternCompressionEnum compressionType, ExternEncryptionEnum encryptionType,
                                     IDataWithSize content = null, bool isContentLink = false, DocumentDescription description = null)
        {
            Id = id;
            Type = type;
            Filename = filename;
            ContentType = contentType;
            CompressionType = compressionType;
            EncryptionType = encryptionType;
            Content = content;
            IsContentLink = isContentLink;
            Description = description;
        }

        public Guid Id { get; set; }

        public string Type { get; set; }

        public string Filename { get; set; }

        public string ContentType { get; set; }

        public ExternCompressionEnum CompressionType { get; set; }

        public ExternEncryptionEnum EncryptionType { get; set; }

        /// <summary>
        /// When set, RawContent holds the address of a content already put to the drive rather than the content.
        /// </summary>
        public bool IsContentLink { get; set; }

        public DocumentDescription Description { get; set; }

        [JsonIgnore]
        public IDataWithSize Content { get; set; }

        public byte[] RawContent
        {
            get => Content == null ? null : ReadAll(Content);
            set => Content = value == null ? null : new MemoryData(value);
        }

        private static byte[] ReadAll(IData data)
        {
            using(var stream = data.GetStream())
            using(var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
