/*
 * Reads one package in the OTP layout from a zip stream. The stream holds packageDescription.xml,
 * an optional packageDescription.sign, and the document and signature entries named in the
 * description. The description uses Russian element and attribute names; the TranslatorProvider
 * delegate picks a translator collection by format version and external document-circulation type,
 * and that collection maps external type, role and subject names to internal ones. Deserialize
 * reads the description, checks its signature when both a verifier and the sign entry exist,
 * parses it, then opens each document's content as a stream and reads each signature fully.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using TelnoVik.GARLENOR.Channel.Compression;

namespace TelnoVik.GARLENOR.Channel
{
    public class PackageDeserializer_Otp
    {
        /// <summary>
        /// Uses a provider that ignores both of its arguments and returns a
        /// TrivialOtpTranslatorCollection.
        /// </summary>
        public PackageDeserializer_Otp(ISignatureVerifier signatureVerifier)
            : this(signatureVerifier, (s1, s2) => new TrivialOtpTranslatorCollection())
        {}

        /// <summary>
        /// The translator provider is required, but signatureVerifier may be null; a null verifier
        /// turns off the description signature check in Deserialize.
        /// </summary>
        public PackageDeserializer_Otp(ISignatureVerifier signatureVerifier, TranslatorProvider translatorProvider)
        {
            if (translatorProvider == null)
                throw new ArgumentNullException("translatorProvider");
            this.signatureVerifier = signatureVerifier;
            this.translatorProvider = translatorProvider;
        }

        /// <summary>
        /// Returns the raw description bytes without parsing or verifying them.
        /// </summary>
        public byte[] ExtractPackageDescriptionContent(Stream inputStream)
        {
            if (inputStream == null)
                throw new ArgumentNullException("inputStream");
            return ExtractPackageDescriptionContentInternal(inputStream);
        }

        /// <summary>
        /// Parses the description without checking its signature, and discards the external DC
        /// type.
        /// </summary>
        public PackageDescription ExtractPackageDescription(Stream inputStream)
        {
            if (inputStream == null)
                throw new ArgumentNullException("inputStream");
            byte[] packageDescriptionContent = ExtractPackageDescriptionContentInternal(inputStream);
            string externalDCType;
            return DeserializePackageDescription(packageDescriptionContent, out externalDCType);
        }

        public DeserializedPackage Deserialize(Stream inputStream)
        {
            if (inputStream == null)
                throw new ArgumentNullException("inputStream");

            byte[] packageDescriptionContent = ExtractPackageDescriptionContentInternal(inputStream);

            // Stays null when there is no verifier or no sign entry, and is then passed on as null
            // in the result.
            byte[] packageDescriptionSignatureContent = null;
            if (signatureVerifier != null)
            {
                // The sign entry is looked up only when a verifier exists, and if the entry is
                // absent, verification is skipped rather than failing.
                packageDescriptionSignatureContent = TryExtractPackageDescriptionSignatureContentInternal(inputStream);
                if (packageDescriptionSignatureContent != null)
                {
                    signatureVerifier.VerifySignatures(packageDescriptionContent, packageDescriptionSignatureContent);
                }
            }

            string externalDCType;
            PackageDescription packageDescription = DeserializePackageDescription(packageDescriptionContent,
                                                                                  out externalDCType);
            List<PackageDocument> packageDocuments = new List<PackageDocument>();
            foreach (DocumentDescription documentDescription in packageDescription.Documents)
            {
                Stream contentStream = null;
                // Content is opened as a zip entry stream and left unread.
                if (documentDescription.ContentFilename != null)
                {
                    // открываем содержимое документа
                    contentStream = new ZipUnarchivingStream(
                        inputStream,
                        documentDescription.ContentFilename);
                }

                // открываем поток для каждой из подписей документа
                List<PackageSignature> packageSignatures = new List<PackageSignature>();
                foreach (SignatureDescription signatureDescription in documentDescription.Signatures)
                {
                    // Each signature entry is read fully into bytes; its subject type is the empty
                    // string set during parsing.
                    Stream signatureStream = new ZipUnarchivingStream(
                        inputStream,
                        signatureDescription.ContentFilename);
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
                        documentDescription.Encrypted,
                        documentDescription.SourceFilename
                    ));
            }

            // The cryptography type is always passed as an empty string here, while the format
            // version and the server timestamp come from the description.
            Package package = new Package(
                packageDescription.ImmediateSender,
                packageDescription.ImmediateRecipient,
                packageDescription.InitialSender,
                packageDescription.FinalRecipient,
                packageDescription.DCType,
                packageDescription.DCId,
                packageDescription.TransactionType,
                packageDocuments.ToArray(),
                "",
                packageDescription.FormatVersion,
				packageDescription.ServerTimestamp
            );

            // externalDCType is the untranslated типДокументооборота value, while package.DCType
            // holds its translated form.
            return new DeserializedPackage(package, packageDescriptionContent, packageDescriptionSignatureContent, externalDCType);
        }

        private static byte[] ExtractPackageDescriptionContentInternal(Stream inputStream)
        {
            return new ZipUnarchivingStream(
                inputStream,
                "packageDescription.xml"
                )
                .ReadToEnd();
        }

        private static byte[] TryExtractPackageDescriptionSignatureContentInternal(Stream inputStream)
        {
            // A null result from TryCreate marks a missing sign entry and yields null here.
            var stream = ZipUnarchivingStream.TryCreate(
                inputStream,
                "packageDescription.sign"
                );
            return stream != null ? stream.ReadToEnd() : null;
        }

        private PackageDescription DeserializePackageDescription(byte[] descriptionData, out string externalDCType)
        {
            try
            {
                // десериализуем данные между началом и концом описания
                XmlDocument descriptionDocument = new XmlDocument();
                // With no resolver, external resources referenced by the XML are not loaded.
                descriptionDocument.XmlResolver = null;
                descriptionDocument.Load(new MemoryStream(descriptionData));
                XmlElement rootElement = descriptionDocument.DocumentElement;
                string versionName = rootElement.GetAttribute("версияФормата");
                externalDCType = rootElement.GetAttribute("типДокументооборота");
                // The translators are picked from the raw format version and DC type before any
                // other value is translated, and every later name lookup goes through them.
                var translators = translatorProvider(versionName, externalDCType);
                Guid dcId = new Guid(rootElement.GetAttribute("идентификаторДокументооборота"));
                string transactionType = translators.TransactionTypeTranslator.ToInternalName(rootElement.GetAttribute("типТранзакции"));
                // GetSubject is handed the selected element directly, so отправитель and
                // получатель must both be present for parsing to succeed.
                var initialSender = GetSubject((XmlElement)rootElement.SelectSingleNode("отправитель"), translators);
                var finalRecipient = GetSubject((XmlElement)rootElement.SelectSingleNode("получатель"), translators);
                // The immediate sender is системаОтправителя if present, else спецоператор if
                // present, else the initial sender. The first call passes a null substitute so
                // that ?? falls through when системаОтправителя is missing.
                var immediateSender = GetSubjectAndSubstituteIfNodeNotExist((XmlElement)rootElement.SelectSingleNode("системаОтправителя"), null, translators) ??
                                      GetSubjectAndSubstituteIfNodeNotExist((XmlElement)rootElement.SelectSingleNode("спецоператор"), initialSender, translators);
                // The immediate recipient falls back to the final recipient.
                var immediateRecipient = GetSubjectAndSubstituteIfNodeNotExist((XmlElement)rootElement.SelectSingleNode("системаПолучателя"), finalRecipient, translators);

                // получаем описания документов
                List<DocumentDescription> documents = new List<DocumentDescription>();
                foreach (XmlElement documentElement in rootElement.SelectNodes("документ"))
                {
                    Guid id = new Guid(documentElement.GetAttribute("идентификаторДокумента"));
                    string type = translators.DocumentTypeTranslator.ToInternalName(documentElement.GetAttribute("типДокумента"));
                    string contentType = translators.ContentTypeTranslator.ToInternalName(documentElement.GetAttribute("типСодержимого"));
                    // These flags are case-sensitive: only the exact string "true" counts, so
                    // "True" reads as false, unlike the case-insensitive checks of the third
                    // format. A document is later marked open exactly when it is not encrypted,
                    // and it carries no data element.
                    bool encrypted = documentElement.GetAttribute("зашифрован") == "true";
                    bool compressed = documentElement.GetAttribute("сжат") == "true";
                    // HasAttribute distinguishes a missing name, stored as null, from an empty
                    // one, stored as an empty string.
                    string sourceFilename = documentElement.HasAttribute("исходноеИмяФайла") ? documentElement.GetAttribute("исходноеИмяФайла") : null;

                    // получаем имя файла для содержимого документа, если оно есть
                    string contentFilename = null;
                    XmlElement descriptionContentElement = (XmlElement)documentElement.SelectSingleNode("содержимое");
                    if (descriptionContentElement != null)
                    {
                        contentFilename = descriptionContentElement.GetAttribute("имяФайла");
                    }

                    // получаем описания подписей документа
                    List<SignatureDescription> signatures = new List<SignatureDescription>();
                    XmlNodeList descriptionSignatureElements = documentElement.SelectNodes("подпись");
                    foreach (XmlElement descriptionSignatureElement in descriptionSignatureElements)
                    {
                        string signatureFilename = descriptionSignatureElement.GetAttribute("имяФайла");
                        var role = translators.RoleTranslator.ToInternalName(descriptionSignatureElement.GetAttribute("роль"));
                        // No subject type is read for signatures, so an empty string is stored.
                        signatures.Add(new SignatureDescription(role, string.Empty, signatureFilename));
                    }

                    // получаем описание документа
                    documents.Add(new DocumentDescription(type, id, !encrypted, null, contentFilename, contentType, compressed, encrypted, signatures.ToArray(), sourceFilename));
                }
                // An absent датаВремяПоступления gives a null timestamp. A present one is parsed
                // with invariant culture, and an unparsable value raises a FormatException that is
                // wrapped below.
                var serverTimestampString = !rootElement.HasAttribute("датаВремяПоступления") ? null : rootElement.GetAttribute("датаВремяПоступления");
            	var serverTimestamp = serverTimestampString == null ? new DateTime?() : DateTime.Parse(serverTimestampString, DateTimeFormatInfo.InvariantInfo);

                // The DC type is translated to its internal name only here, while the out
                // parameter keeps the external one. The format version is the raw версияФормата
                // value, and the cryptography type is empty.
                return new PackageDescription(initialSender, finalRecipient, immediateSender, immediateRecipient, dcId, translators.DCTypeTranslator.ToInternalName(externalDCType), transactionType, versionName, string.Empty, documents.ToArray(), serverTimestamp);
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
        /// The subject type is mapped through the subject-type translator; the id is taken as it
        /// stands and is empty when the attribute is absent.
        /// </summary>
        private static Subject GetSubject(XmlElement xmlElement, IOtpTranslatorCollection translators)
        {
            return new Subject(
                translators.SubjectTypeTranslator.ToInternalName(xmlElement.GetAttribute("типСубъекта")),
                xmlElement.GetAttribute("идентификаторСубъекта")
                );
        }

        /// <summary>
        /// Returns the given substitute, which may be null, only when the element is missing.
        /// </summary>
        private static Subject GetSubjectAndSubstituteIfNodeNotExist(XmlElement xmlElement, Subject subject, IOtpTranslatorCollection translators)
        {
            if (xmlElement == null)
                return subject;
            return GetSubject(xmlElement, translators);
        }

        private readonly ISignatureVerifier signatureVerifier;
        private readonly TranslatorProvider translatorProvider;
    }
}
