/*
 * Reads third-format packages from a tar stream. A single package holds its description XML, a
 * signature of that description and the document files; a group package adds
 * filesGroupDescription.xml, which lists inner archives in order. Both public entry points test
 * for that group file, then handle either one package or each listed inner archive in turn, with
 * CreateUntaringStream choosing the plain or the nested tar reader. The description and its
 * signature pass through the decrypter, the verifier checks them, and the parsed
 * PackageDescription drives the opening of each document and signature entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel
{
    public class PackageDeserializer_Format3
    {
        /// <summary>
        /// Both collaborators are required up front, although ExtractPackageDescriptions uses only
        /// the decrypter.
        /// </summary>
        public PackageDeserializer_Format3(IDecrypter decrypter, ISignatureVerifier signatureVerifier)
        {
            if (decrypter == null)
                throw new ArgumentNullException("decrypter");
            if (signatureVerifier == null)
                throw new ArgumentNullException("signatureVerifier");
            this.decrypter = decrypter;
            this.signatureVerifier = signatureVerifier;
        }

        /// <summary>
        /// Returns one description for a plain package, or one per listed inner archive in group
        /// order; the description signature is not verified here.
        /// </summary>
        public PackageDescription[] ExtractPackageDescriptions(Stream inputStream)
        {
            if (inputStream == null)
                throw new ArgumentNullException("inputStream");

            if (!IsGroupPackage(inputStream))
            {
                // A null archive name selects the plain tar reader over the outer stream.
                return new[] { ExtractSinglePackageDescription(inputStream, null) };
            }

            List<PackageDescription> packageDescriptions = new List<PackageDescription>();
            // An empty orderedFileNames list gives an empty result array.
            foreach (string groupArchiveFileName in ExtractGroupDescription(inputStream))
            {
                packageDescriptions.Add(ExtractSinglePackageDescription(inputStream, groupArchiveFileName));
            }
            return packageDescriptions.ToArray();
        }

        /// <summary>
        /// Same group handling as ExtractPackageDescriptions, but each package's description
        /// signature is verified and its documents are opened.
        /// </summary>
        public DeserializedPackage[] Deserialize(Stream inputStream)
        {
            if (inputStream == null)
                throw new ArgumentNullException("inputStream");

            if (!IsGroupPackage(inputStream))
            {
                return new[] { DeserializeSinglePackage(inputStream, null) };
            }

            List<DeserializedPackage> deserializedPackages = new List<DeserializedPackage>();
            foreach (string groupArchiveFileName in ExtractGroupDescription(inputStream))
            {
                deserializedPackages.Add(DeserializeSinglePackage(inputStream, groupArchiveFileName));
            }
            return deserializedPackages.ToArray();
        }

        /// <summary>
        /// Reads and decrypts only the description entry, with no signature check.
        /// </summary>
        private PackageDescription ExtractSinglePackageDescription(Stream inputStream, string archiveFilename)
        {
            byte[] packageDescriptionContent = ExtractPackageDescriptionContent(inputStream, archiveFilename);
            return DeserializePackageDescription(packageDescriptionContent);
        }

        /// <summary>
        /// The description signature is checked against the decrypted bytes before the XML is
        /// parsed.
        /// </summary>
        private DeserializedPackage DeserializeSinglePackage(Stream inputStream, string archiveFilename)
        {
            byte[] packageDescriptionContent = ExtractPackageDescriptionContent(inputStream, archiveFilename);
            byte[] packageDescriptionSignatureContent = ExtractPackageDescriptionSignatureContent(inputStream, archiveFilename);
            signatureVerifier.VerifySignatures(packageDescriptionContent, packageDescriptionSignatureContent);

            PackageDescription packageDescription = DeserializePackageDescription(packageDescriptionContent);

            List<PackageDocument> packageDocuments = new List<PackageDocument>();
            foreach (DocumentDescription documentDescription in packageDescription.Documents)
            {
                // Content is handed to PackageDocument as an unread stream, and stays null for a
                // document without a content element.
                Stream contentStream = null;
                if (documentDescription.ContentFilename != null)
                {
                    // открываем содержимое документа
                    contentStream = CreateUntaringStream(
                        inputStream,
                        archiveFilename,
                        new ExactFilenamePattern(documentDescription.ContentFilename));
                }

                // открываем поток для каждой из подписей документа
                List<PackageSignature> packageSignatures = new List<PackageSignature>();
                foreach (SignatureDescription signatureDescription in documentDescription.Signatures)
                {
                    // Unlike the content, each signature entry is read completely into a byte
                    // array here.
                    Stream signatureStream = CreateUntaringStream(
                        inputStream,
                        archiveFilename,
                        new ExactFilenamePattern(signatureDescription.ContentFilename));
                    packageSignatures.Add(new PackageSignature(StreamConverter.ToArray(signatureStream), signatureDescription.Role,
                                                               signatureDescription.SubjectType));
                }

                packageDocuments.Add(
                    new PackageDocument(
                        documentDescription.Type,
                        documentDescription.Id,
                        documentDescription.Open,
                        documentDescription.Data,
                        contentStream,
                        packageSignatures.ToArray(),
                        documentDescription.ContentType,
                        documentDescription.Compressed,
                        documentDescription.Encrypted
                    ));
            }

            // The format-version argument is the null that DeserializePackageDescription puts
            // there, and no server timestamp is set.
            Package package = new Package(
                packageDescription.ImmediateSender,
                packageDescription.ImmediateRecipient,
                packageDescription.InitialSender,
                packageDescription.FinalRecipient,
                packageDescription.DCType,
                packageDescription.DCId,
                packageDescription.TransactionType,
                packageDocuments.ToArray(),
                packageDescription.CryptographyType,
                packageDescription.FormatVersion
            );

            // Keeps the raw decrypted description bytes. Where the OTP deserializer passes the
            // description signature bytes, this passes null, and the description's DC type fills
            // the last argument.
            return new DeserializedPackage(package, packageDescriptionContent, null, packageDescription.DCType);
        }

        /// <summary>
        /// Any XML, XPath, Guid-format or overflow error is rewrapped as
        /// PackageDeserializationException. The exception raised for a missing required subject is
        /// thrown as is.
        /// </summary>
        private static PackageDescription DeserializePackageDescription(byte[] descriptionData)
        {
            try
            {
                // десериализуем данные между началом и концом описания
                XmlDocument descriptionDocument = new XmlDocument();
                // With no resolver, external resources referenced by the XML are not fetched while
                // it loads.
                descriptionDocument.XmlResolver = null;
                descriptionDocument.Load(new MemoryStream(descriptionData));
                XmlElement rootElement = descriptionDocument.DocumentElement;
                // A missing attribute reads as an empty string, which new Guid rejects with a
                // FormatException that is wrapped below.
                Guid dcId = new Guid(rootElement.GetAttribute("documentCirculationID"));
                string dcType = rootElement.GetAttribute("documentCirculationType");
                string transactionType = rootElement.GetAttribute("transactionType");
                string cryptographyType = rootElement.GetAttribute("cryptographyType");

                // Initial sender and final recipient are mandatory; the immediate parties fall
                // back to them when absent.
                Subject initialSender = GetSubject("initialSender", rootElement);
                Subject finalRecipient = GetSubject("finalRecipient", rootElement);
                Subject immediateSender = GetSubjectAndSubstituteIfNodeNotExist("immediateSender", rootElement,
                                                                                initialSender);
                Subject immediateRecipient = GetSubjectAndSubstituteIfNodeNotExist("immediateRecipient", rootElement,
                                                                                   finalRecipient);

                // получаем описания документов
                List<DocumentDescription> documents = new List<DocumentDescription>();
                // Only direct child document elements of the root are read, in document order.
                foreach (XmlElement documentElement in rootElement.SelectNodes("document"))
                {
                    string type = documentElement.GetAttribute("type");
                    string contentType = documentElement.GetAttribute("contentType");
                    Guid id = new Guid(documentElement.GetAttribute("id"));
                    // Flag defaults: open and compressed are true only for a case-insensitive
                    // "true", while encrypted is true unless it is "false". A document with none
                    // of these attributes therefore reads as closed, uncompressed and encrypted,
                    // and encrypted="FALSE" gives false.
                    bool open = StringComparer.OrdinalIgnoreCase.Equals(documentElement.GetAttribute("open"), "true");
                    bool encrypted = !StringComparer.OrdinalIgnoreCase.Equals(documentElement.GetAttribute("encrypted"), "false");
                    bool compressed = StringComparer.OrdinalIgnoreCase.Equals(documentElement.GetAttribute("compressed"), "true");

                    // получаем имя файла для данных документа, если они есть
                    XmlElement descriptionDataElement = (XmlElement)documentElement.SelectSingleNode("data");

                    // получаем имя файла для содержимого документа, если оно есть
                    string contentFilename = null;
                    // The data element itself, not a file name, is stored as Data, and is null
                    // when there is no data child. A content element without a filename attribute
                    // yields an empty string, not null.
                    XmlElement descriptionContentElement = (XmlElement)documentElement.SelectSingleNode("content");
                    if (descriptionContentElement != null)
                    {
                        contentFilename = descriptionContentElement.GetAttribute("filename");
                    }

                    // получаем описания подписей документа
                    List<SignatureDescription> signatures = new List<SignatureDescription>();
                    XmlNodeList descriptionSignatureElements = documentElement.SelectNodes("signature");
                    foreach (XmlElement descriptionSignatureElement in descriptionSignatureElements)
                    {
                        string signatureFilename = descriptionSignatureElement.GetAttribute("filename");
                        string role = descriptionSignatureElement.GetAttribute("role");
                        string subjectType = descriptionSignatureElement.GetAttribute("subjectType");
                        signatures.Add(new SignatureDescription(role, subjectType, signatureFilename));
                    }

                    // получаем описание документа
                    documents.Add(new DocumentDescription(type, id, open, descriptionDataElement, contentFilename, contentType, compressed, encrypted, signatures.ToArray()));
                }

                // The format version is left null for this format.
                return new PackageDescription(initialSender, finalRecipient, immediateSender, immediateRecipient, dcId, dcType, transactionType, null, cryptographyType, documents.ToArray());
            }
            catch (XmlException xmlException)
            {
                // описание пакета присутствует, но его содержимое неверно
                throw new PackageDeserializationException("Ошибка разбора описания пакета", xmlException);
            }
            catch (System.Xml.XPath.XPathException xpathException)
            {
                // описание пакета присутствует, но его содержимое неверно
                throw new PackageDeserializationException("Ошибка разбора описания пакета", xpathException);
            }
            catch (FormatException formatExcetion)
            {
                // описание пакета присутствует, но его содержимое неверно
                throw new PackageDeserializationException("Ошибка разбора описания пакета", formatExcetion);
            }
            catch (OverflowException overflowException)
            {
                // описание пакета присутствует, но его содержимое неверно
                throw new PackageDeserializationException("Ошибка разбора описания пакета", overflowException);
            }
        }

        /// <summary>
        /// Decides between group and single purely by whether filesGroupDescription.xml is present
        /// in the outer tar.
        /// </summary>
        private static bool IsGroupPackage(Stream inputStream)
        {
            return TarUnarchivingStream.ContainsFile(inputStream, "filesGroupDescription.xml");
        }

        /// <summary>
        /// Returns the inner archive names in the document order of the orderedFileNames/item
        /// elements, taking each item's text as it stands.
        /// </summary>
        private static string[] ExtractGroupDescription(Stream inputStream)
        {
            Stream groupDescriptionStream = new TarUnarchivingStream(inputStream, new ExactFilenamePattern("filesGroupDescription.xml"));
            XmlDocument descriptionDocument = new XmlDocument();
            descriptionDocument.XmlResolver = null;
            descriptionDocument.Load(groupDescriptionStream);
            List<string> archiveFilenames = new List<string>();
            foreach (XmlNode itemNode in descriptionDocument.DocumentElement.SelectNodes("orderedFileNames/item"))
            {
                archiveFilenames.Add(itemNode.InnerText);
            }
            return archiveFilenames.ToArray();
        }

        #region Работа с архивом файла

        /// <summary>
        /// Takes the entry whose name ends in ".xml". A name such as package.xml.signature ends in
        /// ".signature" and does not match, so this lookup and the signature lookup below pick
        /// different entries.
        /// </summary>
        private byte[] ExtractPackageDescriptionContent(Stream inputStream, string archiveFilename)
        {
            byte[] packageDescriptionData = StreamConverter.ToArray(CreateUntaringStream(inputStream, archiveFilename, new EndsWithFilenamePattern(".xml")));
            return decrypter.Decrypt(packageDescriptionData);
        }

        private byte[] ExtractPackageDescriptionSignatureContent(Stream inputStream, string archiveFilename)
        {
            // The signature entry is decrypted the same way as the description, before
            // verification.
            byte[] packageDescriptionSignatureData = StreamConverter.ToArray(CreateUntaringStream(inputStream, archiveFilename, new EndsWithFilenamePattern(".xml.signature")));
            return decrypter.Decrypt(packageDescriptionSignatureData);
        }

        private static ReadableStream CreateUntaringStream(Stream inputStream, string filename, FilenamePattern innerFilenamePattern)
        {
            // A null filename means a single package, read with TarUnarchivingStream; a group
            // member name selects TarTarUnarchivingStream with that name and the inner pattern.
            return filename == null
                ? new TarUnarchivingStream(inputStream, innerFilenamePattern)
                : new TarTarUnarchivingStream(inputStream, filename, innerFilenamePattern);
        }

        #endregion

        #region Работа с субъектами

        /// <summary>
        /// Throws PackageDeserializationException naming the field when neither form of the element
        /// exists.
        /// </summary>
        private static Subject GetSubject(string fieldName, XmlElement packageElement)
        {
            Subject subject = FindSubject(fieldName, packageElement);
            if (subject == null)
                throw new PackageDeserializationException(
                    string.Format("В описании пакета не найден обязательный узел '{0}'", fieldName)
                    );
            return subject;
        }

        /// <summary>
        /// Returns substituteSubject only when no element is found; a found element with empty
        /// attributes still wins.
        /// </summary>
        private static Subject GetSubjectAndSubstituteIfNodeNotExist(string fieldName, XmlElement packageElement, Subject substituteSubject)
        {
            Subject subject = FindSubject(fieldName, packageElement);
            return subject ?? substituteSubject;
        }

        private static Subject FindSubject(string fieldName, XmlElement packageElement)
        {
            // Tries the alternate element name first, then the field name itself, so for
            // initialSender an element named from is preferred over one named initialSender. Only
            // the four mapped field names are passed in; any other would make the indexer throw
            // KeyNotFoundException.
            XmlElement subjectElement = (XmlElement)packageElement.SelectSingleNode(subjectsNamesCorrespondence[fieldName]);
            if (subjectElement == null)
                subjectElement = (XmlElement)packageElement.SelectSingleNode(fieldName);
            if (subjectElement == null)
                return null;
            return new Subject(
                subjectElement.GetAttribute("type"),
                subjectElement.GetAttribute("id")
                );
        }

        /// <summary>
        /// Maps each field name to its alternate element name.
        /// </summary>
        private static readonly Dictionary<string, string> subjectsNamesCorrespondence = CreateSubjectsNamesCorrespondence();

        private static Dictionary<string, string> CreateSubjectsNamesCorrespondence()
        {
            return new Dictionary<string, string>
                {
                    {"initialSender", "from"},
                    {"finalRecipient", "to"},
                    {"immediateSender", "sender"},
                    {"immediateRecipient", "recipient"},
                };
        }

        #endregion

        private readonly IDecrypter decrypter;
        private readonly ISignatureVerifier signatureVerifier;
    }
}
