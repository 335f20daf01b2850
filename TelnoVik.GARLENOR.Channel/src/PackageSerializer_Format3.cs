/*
 * Builds a tar package. It writes an XML description of the package and its documents, and adds
 * each document's content and signature bytes as separate entries under generated names. It then
 * signs the description as the immediate sender and encrypts both description and signature for
 * the immediate recipient and sender. SerializeDocument and SerializeSignature share the entry
 * list that Serialize passes in, so entries appear in document order, with the encrypted
 * description and its signature last. A second path wraps packages that are already serialized
 * into one tar, together with a file listing their names in order.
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

    public class PackageSerializer_Format3
    {
        /// <summary>
        /// Fixed entry name of the order listing inside a group archive.
        /// </summary>
        internal const string GroupPackageDescriptionFilename = "filesGroupDescription.xml";

        private readonly ISubjectEncrypter subjectEncrypter;
        private readonly ISubjectSigner subjectSigner;

        private readonly IFilenameGenerator filenameGenerator;

        public PackageSerializer_Format3(ISubjectEncrypter subjectEncrypter, ISubjectSigner subjectSigner)
        {
            this.subjectEncrypter = subjectEncrypter;
            this.subjectSigner = subjectSigner;
            // The public constructor always uses Format3FilenameGenerator; the internal one lets
            // another generator be injected.
            filenameGenerator = new Format3FilenameGenerator();
        }

        internal PackageSerializer_Format3(ISubjectEncrypter subjectEncrypter, ISubjectSigner subjectSigner,
                                           IFilenameGenerator filenameGenerator)
        {
            this.subjectEncrypter = subjectEncrypter;
            this.subjectSigner = subjectSigner;
            this.filenameGenerator = filenameGenerator;
        }

        public SerializedPackage Serialize(Package package)
        {
            return Serialize(package, 0);
        }

        /// <summary>
        /// archiveChecksCount is handed unchanged to ArchiveRetrier.TarTryArchive; the one-argument
        /// overload passes 0.
        /// </summary>
        public SerializedPackage Serialize(Package package, int archiveChecksCount)
        {
            if (package == null)
                throw new ArgumentNullException("package");

            List<ArchiveEntry> archiveEntries = new List<ArchiveEntry>();
            XmlDocument packageDescription = new XmlDocument();

            XmlElement packageElement = XmlHelpers.CreateChildElement(packageDescription, "package");
            packageElement.SetAttribute("documentCirculationType", package.DCType);
            // The "N" format writes the GUID as 32 hex digits with no hyphens or braces; document
            // ids use the same form.
            packageElement.SetAttribute("documentCirculationID", package.DCId.ToString("N"));
            packageElement.SetAttribute("transactionType", package.TransactionType);

            // The initial sender and final recipient go into from/to, and the immediate pair into
            // sender/recipient. Each element gets only id and type attributes.
            SerializeSubject(package.InitialSender, XmlHelpers.CreateChildElement(packageElement, "from"));
            SerializeSubject(package.FinalRecipient, XmlHelpers.CreateChildElement(packageElement, "to"));

            SerializeSubject(package.ImmediateSender, XmlHelpers.CreateChildElement(packageElement, "sender"));
            SerializeSubject(package.ImmediateRecipient, XmlHelpers.CreateChildElement(packageElement, "recipient"));

            packageElement.SetAttribute("cryptographyType", package.CryptographyType);

            foreach (PackageDocument document in package.PackageDocuments)
                SerializeDocument(document, XmlHelpers.CreateChildElement(packageElement, "document"), archiveEntries);

            // The signature is made over exactly these saved bytes, so any change to the XML after
            // this point would leave it not matching.
            MemoryStream packageDescriptionStream = new MemoryStream();
            packageDescription.Save(packageDescriptionStream);
            byte[] packageDescriptionSignature = subjectSigner.SignData(packageDescriptionStream.ToArray(),
                                                                        package.ImmediateSender);

            // Both immediate parties are recipients, and the same two-element array is used for
            // the description and for its signature.
            Subject[] recipients = new Subject[] {package.ImmediateRecipient, package.ImmediateSender};
            byte[] encryptedPackageDescription = subjectEncrypter.Encrypt(packageDescriptionStream.ToArray(), recipients);
            byte[] encryptedSignature = subjectEncrypter.Encrypt(packageDescriptionSignature, recipients);

            // One generated name serves both the description and its ".signature" companion entry.
            string packageDescriptionFilename = filenameGenerator.CreatePackageDescriptionFilename();

            archiveEntries.Add(
                new ArchiveEntry(packageDescriptionFilename, new MemoryStream(encryptedPackageDescription)));
            archiveEntries.Add(new ArchiveEntry(packageDescriptionFilename + ".signature",
                                                new MemoryStream(encryptedSignature)));

            // Entries go in the order they were added: document contents and signatures first,
            // then the encrypted description and its signature.
            Stream archive = ArchiveRetrier.TarTryArchive(archiveEntries.ToArray(), archiveChecksCount);
            // The archive name is requested with all four arguments null, so here it cannot depend
            // on package data.
            string archiveFilename = filenameGenerator.CreateArchiveFilename(null, null, null, null);
            return new SerializedPackage(archive, archiveFilename);
        }

        /// <summary>
        /// Static entry point. The instance it creates has no encrypter or signer, because the
        /// group path uses only the filename generator.
        /// </summary>
        public static SerializedPackage SerializeGroupPackage(SerializedPackage[] packages)
        {
            return new PackageSerializer_Format3(null, null).SerializeGroupPackageInternal(packages);
        }

        internal SerializedPackage SerializeGroupPackageInternal(SerializedPackage[] packages)
        {
            List<ArchiveEntry> archiveEntries = new List<ArchiveEntry>();
            // Each package stream goes in under its own Name, the same name that is then listed in
            // the description, so the order of the input array is the order recorded.
            foreach (SerializedPackage package in packages)
                archiveEntries.Add(new ArchiveEntry(package.Name, package.Content));
            archiveEntries.Add(new ArchiveEntry(GroupPackageDescriptionFilename, CreateGroupPackageDescription(packages)));

            // Unlike Serialize, this builds a TarArchivingStream directly, without ArchiveRetrier.
            return new SerializedPackage(new TarArchivingStream(archiveEntries.ToArray()),
                                         filenameGenerator.CreateArchiveFilename(null, null, null, null));
        }

        private static Stream CreateGroupPackageDescription(IEnumerable<SerializedPackage> packages)
        {
            XmlDocument filesGroupDescription = new XmlDocument();
            // The declaration names UTF-8, which XmlDocument.Save then uses to encode the stream.
            filesGroupDescription.AppendChild(filesGroupDescription.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null));
            XmlElement filesGroupElement = XmlHelpers.CreateChildElement(filesGroupDescription, "filesGroupDescription");
            XmlElement orderedFileNamesElement = XmlHelpers.CreateChildElement(filesGroupElement, "orderedFileNames");
            foreach (SerializedPackage package in packages)
                XmlHelpers.CreateChildElement(orderedFileNamesElement, "item").InnerText = package.Name;
            MemoryStream result = new MemoryStream();
            filesGroupDescription.Save(result);
            // Rewinds the stream that Save left at its end, so the archive entry starts at the
            // first byte.
            result.Seek(0, SeekOrigin.Begin);
            return result;
        }

        /// <summary>
        /// Writes the document's attributes, a copy of its data, a content reference and its
        /// signatures. This format writes no encrypted flag and no source file name.
        /// </summary>
        private void SerializeDocument(PackageDocument document, XmlElement xmlElement,
                                       ICollection<ArchiveEntry> archiveEntries)
        {
            xmlElement.SetAttribute("type", document.Type);
            xmlElement.SetAttribute("contentType", document.ContentType);
            xmlElement.SetAttribute("id", document.Id.ToString("N"));
            xmlElement.SetAttribute("compressed", document.Compressed ? "true" : "false");
            xmlElement.SetAttribute("open", document.Open ? "true" : "false");

            // ImportNode with deep set to true copies the data element into the description
            // document, leaving the document's own element untouched.
            if (document.Data != null)
                xmlElement.AppendChild(xmlElement.OwnerDocument.ImportNode(document.Data, true));

            // Reading Content throws if ContentBytes was already taken from a non-seekable stream.
            // A document without content gets no content element and no archive entry.
            if (document.Content != null)
            {
                string contentFilename = filenameGenerator.CreateDocumentFilename();
                archiveEntries.Add(new ArchiveEntry(contentFilename, document.Content));

                XmlElement contentElement = XmlHelpers.CreateChildElement(xmlElement, "content");
                contentElement.SetAttribute("filename", contentFilename);
            }

            // Each signature becomes its own archive entry, with a fresh generated name recorded
            // in its signature element.
            foreach (PackageSignature packageSignature in document.PackageSignatures)
                SerializeSignature(packageSignature, XmlHelpers.CreateChildElement(xmlElement, "signature"),
                                   archiveEntries);
        }

        private void SerializeSignature(PackageSignature signature, XmlElement xmlElement,
                                        ICollection<ArchiveEntry> archiveEntries)
        {
            string signatureFilename = filenameGenerator.CreateDocumentFilename();
            // The signature bytes are wrapped in a new MemoryStream, so each entry reads from
            // position zero.
            archiveEntries.Add(new ArchiveEntry(signatureFilename, new MemoryStream(signature.ContentBytes)));

            xmlElement.SetAttribute("filename", signatureFilename);
            xmlElement.SetAttribute("subjectType", signature.SubjectType);
            xmlElement.SetAttribute("role", signature.Role);
        }

        /// <summary>
        /// Writes the id and type unchanged; no translation happens in this format.
        /// </summary>
        private static void SerializeSubject(Subject subject, XmlElement xmlElement)
        {
            xmlElement.SetAttribute("id", subject.Id);
            xmlElement.SetAttribute("type", subject.Type);
        }
    }
}
