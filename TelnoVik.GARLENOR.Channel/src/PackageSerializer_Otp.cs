/*
 * Builds a zip package in the OTP XML format. Serialize first checks the required subjects. It
 * then writes a description whose root name, attributes and type names pass through the translator
 * collection to external form, and adds each document's content and signatures as entries under
 * generated names. Finally it optionally signs the description as the immediate sender and
 * archives everything. The channel side decides which immediate party is required and, through the
 * default nested serializer, which system element is written. Type codes, program version and
 * crypto type appear only when their providers or values are supplied.
 */
namespace TelnoVik.GARLENOR.Channel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;

    using TelnoVik.GARLENOR.Channel.Compression;
    using TelnoVik.GARLENOR.Channel.FilenameGeneration;

    public class PackageSerializer_Otp
    {
        /// <summary>
        /// Default system serializer: the Provider side records the immediate sender under
        /// системаОтправителя, and the Pfr side records the immediate recipient under
        /// системаПолучателя.
        /// </summary>
        public class SendReceiveSystemSerializer : ISendReceiveSystemSerializer
        {
            private readonly ChannelSide channelSide;

            public SendReceiveSystemSerializer(ChannelSide channelSide)
            {
                this.channelSide = channelSide;
            }

            public void Serialize(Package package, XmlNode packageElement, IOtpTranslatorCollection translators)
            {
                // The two checks exclude each other, so one element is written for each declared
                // side; a ChannelSide value outside the two members writes neither.
                if (channelSide == ChannelSide.Provider)
                    SerializeSubject(package.ImmediateSender, XmlHelpers.CreateChildElement(packageElement,
                                                                                            "системаОтправителя"),
                                     translators);

                if (channelSide == ChannelSide.Pfr)
                    SerializeSubject(package.ImmediateRecipient, XmlHelpers.CreateChildElement(packageElement,
                                                                                               "системаПолучателя"),
                                     translators);
            }
        }

        /// <summary>
        /// Used when the package has no FormatVersion of its own.
        /// </summary>
        private const string defaultFormatVersion = "1.2";

        private readonly ISubjectSigner subjectSigner;
        private readonly CryptType cryptType;

        private readonly ChannelSide channelSide;

        private readonly IFilenameGenerator filenameGenerator;

        /// <summary>
        /// When false, no packageDescription.sign entry is added; the four-argument constructor
        /// sets it to true.
        /// </summary>
        private readonly bool signPackageDescription;
        private readonly ITypeCodesProvider typeCodesProvider;
        private readonly ISendReceiveSystemSerializer sendReceiveSystemSerializer;
        private readonly IOtpTranslatorCollection translators;
        private readonly IProgramVersionProvider programVersionProvider;
        /// <summary>
        /// Name of the description's root element; it is "пакет" when none or an empty one is
        /// given.
        /// </summary>
        private readonly string packageRootElementName;

        /// <summary>
        /// Only its WebName is used here, as the encoding named in the XML declaration.
        /// </summary>
        private Encoding encoding;

        /// <summary>
        /// Convenience form: PfrFilenameGenerator with description signing on, and no type codes,
        /// program version, custom system serializer, root name or encoding.
        /// </summary>
        public PackageSerializer_Otp(ISubjectSigner subjectSigner, CryptType cryptType, ChannelSide channelSide,
                                     IOtpTranslatorCollection translators)
            : this(subjectSigner, cryptType, channelSide, translators, new PfrFilenameGenerator(), true)
        {
        }

        public PackageSerializer_Otp(ISubjectSigner subjectSigner, CryptType cryptType, ChannelSide channelSide,
                                     IOtpTranslatorCollection translators, IFilenameGenerator filenameGenerator,
                                     bool signPackageDescription)
            : this(
                subjectSigner, cryptType, channelSide, translators, filenameGenerator, signPackageDescription, null, null,
                null, null, null)
        {
        }

        /// <summary>
        /// Full constructor. Only subjectSigner is mandatory; each optional collaborator left null
        /// is either replaced by a default or simply leaves its attributes out.
        /// </summary>
        public PackageSerializer_Otp(ISubjectSigner subjectSigner, CryptType cryptType, ChannelSide channelSide,
                                     IOtpTranslatorCollection translators, IFilenameGenerator filenameGenerator,
                                     bool signPackageDescription, ITypeCodesProvider typeCodesProvider,
                                     ISendReceiveSystemSerializer sendReceiveSystemSerializer,
                                     IProgramVersionProvider programVersionProvider, string packageRootElementName,
                                     Encoding encoding)
        {
            if (subjectSigner == null)
                throw new ArgumentNullException("subjectSigner");

            // Rejects ChannelSide values, cast from numbers, other than the two declared members.
            if (channelSide != ChannelSide.Provider && channelSide != ChannelSide.Pfr)
                throw new ArgumentOutOfRangeException(String.Format("Недопустимое значение channelSide: {0}", channelSide),
                                                      "channelSide");
            // Null translators fall back to identity translation, so names are written exactly as
            // stored in the package.
            this.translators = translators ?? new TrivialOtpTranslatorCollection();
            if (sendReceiveSystemSerializer == null)
                sendReceiveSystemSerializer = new SendReceiveSystemSerializer(channelSide);

            this.subjectSigner = subjectSigner;
            this.channelSide = channelSide;
            // The filename generator is stored as given, with no default in this constructor.
            this.filenameGenerator = filenameGenerator;
            this.signPackageDescription = signPackageDescription;
            this.typeCodesProvider = typeCodesProvider;
            this.sendReceiveSystemSerializer = sendReceiveSystemSerializer;
            this.cryptType = cryptType;
            this.programVersionProvider = programVersionProvider;
            this.packageRootElementName = String.IsNullOrEmpty(packageRootElementName) ? "пакет" : packageRootElementName;
            this.encoding = encoding ?? Encoding.UTF8;
        }

        public SerializedPackage Serialize(Package package)
        {
            return Serialize(package, 0);
        }

        /// <summary>
        /// archiveChecks is handed unchanged to ArchiveRetrier.ZipTryArchive; the one-argument
        /// overload passes 0.
        /// </summary>
        public SerializedPackage Serialize(Package package, int archiveChecks)
        {
            if (package == null)
                throw new ArgumentNullException("package");
            // ImmediateSender is required on both sides because it signs the description.
            // ImmediateRecipient is required only on the Pfr side, where the default system
            // serializer writes it.
            if (package.InitialSender == null)
                throw new ArgumentException("Значение package.InitialSender не задано", "package");
            if (package.FinalRecipient == null)
                throw new ArgumentException("Значение package.FinalRecipient не задано", "package");
            if (package.ImmediateSender == null)
                throw new ArgumentException("Значение package.ImmediateSender не задано", "package");
            if (channelSide == ChannelSide.Pfr && package.ImmediateRecipient == null)
                throw new ArgumentException("Значение package.ImmediateRecipient не задано", "package");

            string dcTypeExternal = package.DCType;
            string formatVersion = package.FormatVersion ?? defaultFormatVersion;

            List<ArchiveEntry> archiveEntries = new List<ArchiveEntry>();
            XmlDocument packageDescription = new XmlDocument();
            // Save honours this declaration, so the chosen encoding decides the bytes that are
            // signed and stored.
            packageDescription.AppendChild(packageDescription.CreateXmlDeclaration("1.0", encoding.WebName, null));

            XmlElement packageElement = XmlHelpers.CreateChildElement(packageDescription, packageRootElementName);

            // Attributes are written in call order, and that order is part of the signed bytes;
            // reordering these calls changes the output and its signature.
            packageElement.SetAttribute("версияФормата", formatVersion);
            // The translated name feeds the attribute, the type-code lookup and the archive file
            // name alike. With identity translators, all three see package.DCType unchanged.
            string externalDCType = translators.DCTypeTranslator.ToExternalName(dcTypeExternal);
            packageElement.SetAttribute("типДокументооборота", externalDCType);
            // Type codes are looked up from the external names, not from the package values.
            if (typeCodesProvider != null)
                packageElement.SetAttribute("кодТипаДокументооборота", typeCodesProvider.GetDCTypeCode(externalDCType));
            packageElement.SetAttribute("идентификаторДокументооборота", package.DCId.ToString("N"));

            string externalTransactionType = translators.TransactionTypeTranslator.ToExternalName(package.TransactionType);
            packageElement.SetAttribute("типТранзакции", externalTransactionType);
            if (programVersionProvider != null)
                packageElement.SetAttribute("ВерсПрог", programVersionProvider.GetProgramVersion());
            if (typeCodesProvider != null)
                packageElement.SetAttribute("кодТипаТранзакции",
                                            typeCodesProvider.GetTransactionTypeCode(externalTransactionType));
            // The "s" pattern with the invariant culture writes a sortable date and time to the
            // second, without a time zone.
            if (package.ServerTimestamp != null)
                packageElement.SetAttribute("датаВремяПоступления",
                                            package.ServerTimestamp.Value.ToString("s",
                                                                                   System.Globalization.
                                                                                       DateTimeFormatInfo.InvariantInfo));

            // The СКЗИ child carries only the type name and is written only when a cryptType was
            // supplied.
            if (cryptType != null)
                XmlHelpers.CreateChildElement(packageElement, "СКЗИ").SetAttribute("типСКЗИ", cryptType.Name);

            SerializeSubject(package.InitialSender, XmlHelpers.CreateChildElement(packageElement, "отправитель"),
                             translators);
            SerializeSubject(package.FinalRecipient, XmlHelpers.CreateChildElement(packageElement, "получатель"),
                             translators);

            // Inserts the system element after отправитель and получатель and before the
            // documents.
            sendReceiveSystemSerializer.Serialize(package, packageElement, translators);

            foreach (PackageDocument document in package.PackageDocuments)
                SerializeDocument(document, XmlHelpers.CreateChildElement(packageElement, "документ"), archiveEntries);

            // Signing takes a copy via ToArray, which ignores the stream position, so the signed
            // bytes equal the full stored description.
            MemoryStream packageDescriptionStream = new MemoryStream();
            packageDescription.Save(packageDescriptionStream);
            if (signPackageDescription)
            {
                byte[] packageDescriptionSignature = subjectSigner.SignData(packageDescriptionStream.ToArray(),
                                                                            package.ImmediateSender);
                archiveEntries.Add(new ArchiveEntry("packageDescription.sign",
                                                    new MemoryStream(packageDescriptionSignature)));
            }
            // Save leaves the stream at its end; rewinding makes the entry's content start at the
            // first byte.
            packageDescriptionStream.Seek(0, System.IO.SeekOrigin.Begin);
            archiveEntries.Add(new ArchiveEntry("packageDescription.xml", packageDescriptionStream));

            // Unlike the Format3 serializer, the name is built from the initial sender and final
            // recipient ids and the external type names.
            string archiveFilename = filenameGenerator.CreateArchiveFilename(package.InitialSender.Id,
                                                                             package.FinalRecipient.Id, externalDCType,
                                                                             externalTransactionType);
            // Entry order is: document contents and signatures, then packageDescription.sign when
            // signing is on, then packageDescription.xml.
            return new SerializedPackage(ArchiveRetrier.ZipTryArchive(archiveEntries.ToArray(), archiveChecks),
                                         archiveFilename);
        }

        /// <summary>
        /// Writes one document element: id, translated type and content type, flags, optional
        /// source file name, content reference and signatures. The document's Data element is not
        /// written in this format.
        /// </summary>
        private void SerializeDocument(PackageDocument document, XmlElement xmlElement,
                                       ICollection<ArchiveEntry> archiveEntries)
        {
            xmlElement.SetAttribute("идентификаторДокумента", document.Id.ToString("N"));

            string documentType = translators.DocumentTypeTranslator.ToExternalName(document.Type);
            xmlElement.SetAttribute("типДокумента", documentType);
            if (typeCodesProvider != null)
                xmlElement.SetAttribute("кодТипаДокумента", typeCodesProvider.GetDocumentTypeCode(documentType));
            xmlElement.SetAttribute("типСодержимого", translators.ContentTypeTranslator.ToExternalName(document.ContentType));
            xmlElement.SetAttribute("сжат", document.Compressed ? "true" : "false");
            xmlElement.SetAttribute("зашифрован", document.Encrypted ? "true" : "false");

            // Null and empty are both treated as absent, so the attribute appears only when a real
            // name is present.
            string sourceFilename = document.SourceFilename ?? string.Empty;
            if (!string.IsNullOrEmpty(sourceFilename))
                xmlElement.SetAttribute("исходноеИмяФайла", sourceFilename);

            // Reading Content throws ContentAlreadyReadException if ContentBytes was already taken
            // from a non-seekable stream. Without content, the document gets no содержимое element
            // and no entry.
            if (document.Content != null)
            {
                string contentFilename = filenameGenerator.CreateDocumentFilename();
                archiveEntries.Add(new ArchiveEntry(contentFilename, document.Content));

                XmlElement contentElement = XmlHelpers.CreateChildElement(xmlElement, "содержимое");
                contentElement.SetAttribute("имяФайла", contentFilename);
            }

            // Each signature gets its own generated entry name, recorded in its подпись element so
            // the file can be matched to its role.
            foreach (PackageSignature packageSignature in document.PackageSignatures)
                SerializeSignature(packageSignature, XmlHelpers.CreateChildElement(xmlElement, "подпись"), archiveEntries);
        }

        private void SerializeSignature(PackageSignature signature, XmlElement xmlElement,
                                        ICollection<ArchiveEntry> archiveEntries)
        {
            string signatureFilename = filenameGenerator.CreateDocumentFilename();
            archiveEntries.Add(new ArchiveEntry(signatureFilename, new MemoryStream(signature.ContentBytes)));

            xmlElement.SetAttribute("имяФайла", signatureFilename);
            // Only the file name and the translated role are written; the signature's subject type
            // is not part of this format.
            xmlElement.SetAttribute("роль", translators.RoleTranslator.ToExternalName(signature.Role));
        }

        /// <summary>
        /// Shared with the nested system serializer, which passes its own translators argument.
        /// Subject ids are written unchanged and types are translated.
        /// </summary>
        private static void SerializeSubject(Subject subject, XmlElement xmlElement, IOtpTranslatorCollection translators)
        {
            xmlElement.SetAttribute("идентификаторСубъекта", subject.Id);
            xmlElement.SetAttribute("типСубъекта", translators.SubjectTypeTranslator.ToExternalName(subject.Type));
        }
    }
}
