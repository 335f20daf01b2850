/*
 * Represents one document inside a package: its id, type, content type, the compression and
 * encryption applied, and the content stream as stored. The factory methods produce content in
 * that stored form by compressing, encrypting or XML-serializing it. The read methods reverse the
 * steps in the opposite order, decrypting first and then decompressing. The encryption flag
 * decides which read path is allowed: GetDecompressedContent refuses encrypted documents, and
 * GetDecryptedAndDecompressedContent refuses plain ones.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using ICSharpCode.SharpZipLib.GZip;

using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class PackageDocument
	{
		public PackageDocument(Guid id, string type, string contentType, CompressionType compressionType, EncryptionType encryptionType, Stream content)
		{
			if(type == null)
				throw new ArgumentNullException("type");
			if(contentType == null)
				throw new ArgumentNullException("contentType");
			if(content == null)
				throw new ArgumentNullException("content");
			if(!content.CanRead)
				throw new ArgumentException("content должен поддерживать чтение", "content");

			this.id = id;
			this.type = type;
			this.contentType = contentType;
			this.compressionType = compressionType;
			this.encryptionType = encryptionType;
			// The stream is kept, not copied, so the document reads from wherever its position
			// currently stands.
			this.content = content;
		}

		public static PackageDocument CreateCompressed(Guid id, string type, string contentType, Stream content, CompressionType compressionType)
		{
			if(type == null)
				throw new ArgumentNullException("type");
			if(contentType == null)
				throw new ArgumentNullException("contentType");
			if(content == null)
				throw new ArgumentNullException("content");
			// Only the two archive formats are accepted; None or any other value throws
			// ArgumentOutOfRangeException.
			if(compressionType != CompressionType.Gzip && compressionType != CompressionType.Zip)
				throw new ArgumentOutOfRangeException("compressionType", "Поддерживаются только форматы ZIP и GZIP");

			StreamFactory streamFactory;
			if(compressionType == CompressionType.Gzip)
				streamFactory = new GzipCompressingStream.Factory();
			else
				streamFactory = new ZipCompressingStream.Factory();
			// The factory wraps the caller's stream, and the result is recorded with no
			// encryption.
			Stream compressedContent = streamFactory.Create(content);
			return new PackageDocument(id, type, contentType, compressionType, EncryptionType.None, compressedContent);
		}

		public static PackageDocument CreateCompressedAndEncrypted(Guid id, string type, string contentType, Stream content, CompressionType compressionType, EncryptionType encryptionType, IEncrypter encrypter)
		{
			if(encrypter == null)
				throw new ArgumentNullException("encrypter");

			// Compression comes before encryption. The compressed stream is read fully into an
			// array, encrypted, and held in a new MemoryStream.
			PackageDocument packageDocument = CreateCompressed(id, type, contentType, content, compressionType);
			byte[] encryptedContent = encrypter.Encrypt(StreamConverter.ToArray(packageDocument.Content));
			// The encryptionType argument is recorded as given, while id, type, content type and
			// compression come from the compressed document.
			return new PackageDocument(packageDocument.Id, packageDocument.Type, packageDocument.ContentType, packageDocument.CompressionType, encryptionType, new MemoryStream(encryptedContent));
		}

		public static PackageDocument CreateXmlSerialized(Guid id, string type, object obj)
		{
			if(type == null)
				throw new ArgumentNullException("type");
			if(obj == null)
				throw new ArgumentNullException("obj");

			var content = new MemoryStream();
			try
			{
				SerializeObject(obj, content);
				// Rewound so that readers of Content start at the first serialized byte.
				content.Seek(0, SeekOrigin.Begin);
			}
			catch(Exception ex)
			{
				// Any serialization failure is reported as ObjectSerializationException, carrying
				// the original as its inner exception.
				throw new ObjectSerializationException("Ошибка во время сериализации объекта", ex);
			}

			return new PackageDocument(id, type, XmlContentType, CompressionType.None, EncryptionType.None, content);
		}

		public static PackageDocument CreateXmlSerializedAndGzipped(Guid id, string type, object obj)
		{
			if(type == null)
				throw new ArgumentNullException("type");
			if(obj == null)
				throw new ArgumentNullException("obj");

			var content = new MemoryStream();
			try
			{
				using(var outputStream = new GZipOutputStream(content))
				{
					// Disposing the gzip stream writes its trailer. With IsStreamOwner false, that
					// disposal leaves the MemoryStream open so it can be rewound and kept.
					outputStream.IsStreamOwner = false;
					outputStream.SetLevel(6);
					SerializeObject(obj, outputStream);
				}
				// Rewinding happens after the using block, once the gzip data is complete.
				content.Seek(0, SeekOrigin.Begin);
			}
			catch(Exception ex)
			{
				throw new ObjectSerializationException("Ошибка сериализации объекта", ex);
			}

			return new PackageDocument(id, type, XmlContentType, CompressionType.Gzip, EncryptionType.None, content);
		}

		public Guid Id { get { return id; } }
		public string Type { get { return type; } }
		public string ContentType { get { return contentType; } }
		public CompressionType CompressionType { get { return compressionType; } }
		public EncryptionType EncryptionType { get { return encryptionType; } }
		public Stream Content { get { return content; } }

		/// <summary>
		/// For CompressionType.None the stored stream itself is returned, not a new one, so reading
		/// it moves the document's own position.
		/// </summary>
		public Stream GetDecompressedContent()
		{
			if(encryptionType != EncryptionType.None)
				throw new DocumentIsEcryptedException("Содержимое документа зашифровано");
			if(compressionType == CompressionType.Gzip)
				return new GzipDecompressingStream(content);
			if(compressionType == CompressionType.Zip)
				return new ZipDecompressingStream(content);
			return content;
		}

		public T GetDeserializedObject<T>()
		{
			// This call sits outside the try, so an encrypted document raises
			// DocumentIsEcryptedException itself rather than ObjectSerializationException.
			Stream stream = GetDecompressedContent();
			try
			{
				var xmlSerializer = new XmlSerializer(typeof(T));
				return (T)xmlSerializer.Deserialize(stream);
			}
			catch(Exception ex)
			{
				throw new ObjectSerializationException("Ошибка десериализации объекта", ex);
			}
		}

		public Stream GetDecryptedAndDecompressedContent(IDecrypter decrypter)
		{
			if(decrypter == null)
				throw new ArgumentNullException("decrypter");
			if(encryptionType == EncryptionType.None)
				throw new DocumentIsNotEcryptedException("Содержимое документа не зашифровано");

			// The whole stored content is read into memory and decrypted before any decompression
			// wrapper is applied.
			Stream decryptedContent = new MemoryStream(decrypter.Decrypt(StreamConverter.ToArray(content)));
			if(compressionType == CompressionType.Gzip)
				return new GzipDecompressingStream(decryptedContent);
			if(compressionType == CompressionType.Zip)
				return new ZipDecompressingStream(decryptedContent);
			return decryptedContent;
		}

		/// <summary>
		/// The serializer is built for the runtime type of obj, not a declared type.
		/// </summary>
		private static void SerializeObject(object obj, Stream outputStream)
		{
			var xmlSerializer = new XmlSerializer(obj.GetType());
			xmlSerializer.Serialize(outputStream, obj);
		}

		private const string XmlContentType = "Xml";

		private readonly Guid id;
		private readonly string type;
		private readonly string contentType;
		private readonly CompressionType compressionType;
		private readonly EncryptionType encryptionType;
		private readonly Stream content;
	}
}
