// Stands in for the provider's legacy package exchange (KEWebService): one package in the "format 4" of TelnoVik.GARLENOR.Channel's
// Channel.Format4 (a zip: description.xml <package dcType dcId transactionType> with <document>/<signature> entries)
// as the stand-in keeps it — sent by the client or made by the stand-in as a reply — with what the news report of it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace ProviderServer
{
    public class LegacyPackage
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string DcType { get; set; }
        public Guid DcId { get; set; }
        public string TransactionType { get; set; }
        public Guid OrganizationId { get; set; }
        public string UserAtAbonent { get; set; }   // the X-Kontur-Extern-UA header of the sender: {user}@{abonent}
        public DateTime Date { get; set; }
        public byte[] Content { get; set; }

        // Reads the description of a sent package; throws on anything that is not one.
        public static LegacyPackage Read(byte[] content)
        {
            using(var zip = new ZipArchive(new MemoryStream(content), ZipArchiveMode.Read))
            {
                var entry = zip.GetEntry("description.xml") ?? throw new FormatException("В пакете нет description.xml");
                var description = new XmlDocument();
                using(var stream = entry.Open())
                    description.Load(stream);
                var root = description.DocumentElement;
                if(root?.LocalName != "package")
                    throw new FormatException("Описание пакета не начинается с <package>");
                return new LegacyPackage {DcType = root.GetAttribute("dcType"), DcId = new Guid(root.GetAttribute("dcId")), TransactionType = root.GetAttribute("transactionType"), Content = content};
            }
        }

        // A package of one unsigned, unencrypted document, as TelnoVik.GARLENOR.Channel's PackageSerializer writes it.
        public static byte[] Write(string dcType, Guid dcId, string transactionType, string documentType, string contentType, byte[] document)
        {
            var description = new XmlDocument();
            var root = (XmlElement)description.AppendChild(description.CreateElement("package"));
            root.SetAttribute("dcType", dcType);
            root.SetAttribute("dcId", dcId.ToString("B"));
            root.SetAttribute("transactionType", transactionType);
            var element = (XmlElement)root.AppendChild(description.CreateElement("document"));
            foreach(var attribute in new Dictionary<string, string> {["id"] = Guid.NewGuid().ToString("B"), ["type"] = documentType, ["contentType"] = contentType, ["compression"] = "none", ["encryption"] = "none", ["filename"] = "document1.bin"})
                element.SetAttribute(attribute.Key, attribute.Value);
            var result = new MemoryStream();
            using(var zip = new ZipArchive(result, ZipArchiveMode.Create, true))
            {
                using(var stream = zip.CreateEntry("description.xml").Open())
                    description.Save(stream);
                using(var stream = zip.CreateEntry("document1.bin").Open())
                    stream.Write(document, 0, document.Length);
            }
            return result.ToArray();
        }
    }
}
