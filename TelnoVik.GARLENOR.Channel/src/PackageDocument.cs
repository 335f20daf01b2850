/*
 * Holds one document of a package: its type, id, flags, optional XML data, signatures and an
 * optional content stream. ContentBytes reads the stream once into a cached array. After that,
 * Content stays usable only if the stream can seek; otherwise it throws, so code that needs the
 * data after the bytes were taken must use ContentBytes. The two internal Clone methods build a
 * new instance. One swaps the content and the compression flag, the other swaps the content, the
 * signatures and the encryption flag, and both keep everything else.
 */
namespace TelnoVik.GARLENOR.Channel
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Xml;

    using TelnoVik.GARLENOR.Channel.Compression;

    public class PackageDocument
    {
        private readonly string contentType;

        private readonly string type;
        private readonly Guid id;

        private readonly bool compressed;
        private readonly bool open;
        private readonly bool encrypted;

        private readonly string sourceFilename;

        private readonly XmlElement data;

        // содержимое может быть null
        private readonly Stream content;

        private readonly PackageSignature[] packageSignatures;

        /// <summary>
        /// Cache filled on the first ContentBytes read with non-null content. It stays null while
        /// content is null, which keeps Content from ever throwing in that case.
        /// </summary>
        private byte[] contentBytes;

        public PackageDocument(string type, Guid id, bool open, XmlElement data, Stream content,
                               PackageSignature[] packageSignatures, string contentType, bool compressed, bool encrypted)
            : this(type, id, open, data, content, packageSignatures, contentType, compressed, encrypted, null)
        {
        }

        public PackageDocument(string type, Guid id, bool open,
                               XmlElement data, Stream content, PackageSignature[] packageSignatures,
                               string contentType, bool compressed, bool encrypted, string sourceFilename)
        {
            this.type = type;
            this.id = id;
            this.open = open;
            this.data = data;
            this.content = content;
            this.packageSignatures = packageSignatures;
            this.contentType = contentType;
            this.compressed = compressed;
            this.encrypted = encrypted;
            this.sourceFilename = sourceFilename;

            contentBytes = null;
        }

        public string Type
        {
            get { return type; }
        }

        public string ContentType
        {
            get { return contentType; }
        }

        public Guid Id
        {
            get { return id; }
        }

        public bool Compressed
        {
            get { return compressed; }
        }

        public bool Encrypted
        {
            get { return encrypted; }
        }

        public string SourceFilename
        {
            get { return sourceFilename; }
        }

        public bool Open
        {
            get { return open; }
        }

        public XmlElement Data
        {
            get { return data; }
        }

        public PackageSignature[] PackageSignatures
        {
            get { return packageSignatures; }
        }

        public Stream Content
        {
            get
            {
                // Throws only for non-seekable streams. A seekable stream had its position
                // restored after caching, while a non-seekable one has been consumed.
                if (contentBytes != null && !content.CanSeek)
                {
                    throw new ContentAlreadyReadException("Поток уже прочитан. Пользуйтесь свойством ContentBytes");
                }
                return content;
            }
        }

        public byte[] ContentBytes
        {
            get
            {
                if (content == null)
                {
                    return null;
                }
                // Once cached, the same array instance is returned on every later read, without
                // touching the stream again.
                if (contentBytes == null)
                {
                    if (content.CanSeek)
                    {
                        // The position is saved and restored so that callers reading Content
                        // afterwards find the stream where they left it.
                        long oldPosition = content.Position;
                        contentBytes = StreamConverter.ToArray(content);
                        content.Seek(oldPosition, SeekOrigin.Begin);
                    }
                    else
                    {
                        // A non-seekable stream is consumed here; from now on Content throws
                        // ContentAlreadyReadException.
                        contentBytes = StreamConverter.ToArray(content);
                    }
                }
                return contentBytes;
            }
        }

        /// <summary>
        /// Scans every signature and compares roles with ordinal, case-sensitive string equality.
        /// It returns null when none match and throws TooManySignaturesFoundException at the second
        /// match. For example, roles "a", "b", "a" searched for "a" throw on the third item.
        /// </summary>
        public PackageSignature FindSingleSignature(string signatureRole)
        {
            PackageSignature result = null;
            foreach (PackageSignature packageSignature in packageSignatures)
            {
                if (packageSignature.Role == signatureRole)
                {
                    if (result != null)
                        throw new TooManySignaturesFoundException(
                            String.Format("Найдено более одной подписи типа '{0}' под документом '{1}'", signatureRole,
                                          id));

                    result = packageSignature;
                }
            }
            return result;
        }

        /// <summary>
        /// Same lookup, but absence is an error, so the result is never null.
        /// </summary>
        public PackageSignature GetSingleSignature(string signatureRole)
        {
            PackageSignature result = FindSingleSignature(signatureRole);
            if (result == null)
                throw new SignatureNotFoundException(
                    String.Format("Не найдено ни одной подписи типа '{0}' под документом '{1}'", signatureRole, id));
            return result;
        }

        /// <summary>
        /// New document with replaced content and compression flag. Signatures, the encryption
        /// flag, the data element and the source name are shared with this instance, and the new
        /// one starts with no cached bytes.
        /// </summary>
        internal PackageDocument Clone(Stream newContent, bool newCompressed)
        {
            return new PackageDocument(type, id, open, data, newContent, packageSignatures, contentType, newCompressed,
                                       encrypted, SourceFilename);
        }

        /// <summary>
        /// New document with replaced content, signatures and encryption flag, keeping the
        /// compression flag and all other values.
        /// </summary>
        internal PackageDocument Clone(Stream newContent, PackageSignature[] newPackageSignatures, bool newEncrypted)
        {
            return new PackageDocument(type, id, open, data, newContent, newPackageSignatures, contentType, compressed,
                                       newEncrypted, SourceFilename);
        }
    }
}
