/*
 * Reads and writes zip archives held entirely in memory as arrays of named byte blobs. One
 * constructor unpacks a byte array into entries and rejects any directory entry. The other takes
 * ready entries, and Serialize packs them back into a zip without Zip64 extensions. Both
 * directions first set the SharpZipLib-wide entry-name code page to 866. Each entry also keeps an
 * alternate name, so a lookup by name matches either Cyrillic code page reading. Lookups ignore
 * case and either return null or throw with the list of names present.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.Zip;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcClientComponents
{
    public class ZipContainerEntry
    {
        public ZipContainerEntry(string name, byte[] content)
        {
            this.name = name;
            this.content = content;
            // Re-reads the name's code page 866 bytes as code page 1251, so FindContainerEntry can
            // also match a name whose bytes were decoded with the other encoding.
            altName = RussianEncodings.Enc1251.GetString(RussianEncodings.Enc866.GetBytes(name));
        }
        public string Name
        {
            get { return name; }
        }

        public string AltName
        {
            get { return altName; }
        }

        public byte[] Content
        {
            get { return content; }
        }

        #region Private part
        
        private readonly string name;
        private readonly string altName;
        private readonly byte[] content;

        #endregion
    }

    [Serializable]
    public class ZipEntryNotFoundException : Exception
    {
        public ZipEntryNotFoundException()
        {
        }
        public ZipEntryNotFoundException(string message) : base(message)
        {
        }
        public ZipEntryNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
        protected ZipEntryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class ZipContainer
    {
        public ZipContainer(byte[] serializedContainer)
        {
            // ZipStrings.CodePage is static, so this sets the name encoding for every SharpZipLib
            // operation in the process, not only for this archive.
            ZipStrings.CodePage = 866;
            var entryList = new ArrayList();
            using (var zipStream = new ZipInputStream(serializedContainer.AsMemoryStream()))
            {
                ZipEntry entry;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    // Any non-file entry, such as a directory, aborts the whole read, and no
                    // partial container is produced.
                    if (!entry.IsFile)
                    {
                        throw new Exception("Внутри транспортного контейнера не должно содержаться каталогов");
                    }
                    var fileName = entry.Name;
                    var stream = new MemoryStream();
                    var buffer = new byte[16*1024];
                    int size;
                    // Copies the current entry in 16 KB chunks; Read returns 0 at the end of this
                    // entry, not at the end of the archive.
                    while ((size = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        stream.Write(buffer, 0, size);
                    }
                    entryList.Add(new ZipContainerEntry(fileName, stream.ToArray()));
                }
            }
            // An archive with no entries yields an empty array, not null.
            containerEntries = (ZipContainerEntry[])entryList.ToArray(typeof(ZipContainerEntry));
        }

        public ZipContainer(params ZipContainerEntry[] containerEntries)
        {
            this.containerEntries = containerEntries;
        }

        public byte[] Serialize()
        {
            ZipStrings.CodePage = 866;
            var result = new MemoryStream();
            var zipStream = new ZipOutputStream(result) {UseZip64 = UseZip64.Off};
            foreach (var entry in containerEntries)
            {
                var newItem = new ZipEntry(entry.Name);
                zipStream.PutNextEntry(newItem);
                entry.Content.AsMemoryStream().CopyStreamTo(zipStream);
            }

            // Close writes the central directory; MemoryStream.ToArray still works after the
            // stream has been closed.
            zipStream.Close();
            return result.ToArray();
        }

        public ZipContainerEntry FindContainerEntry(string fileName)
        {
            var comparer = StringComparer.OrdinalIgnoreCase;
            foreach (var entry in containerEntries)
            {
                // The first match wins, comparing both the stored and the alternate name ordinally
                // and without regard to case.
                if (comparer.Equals(entry.Name, fileName) || comparer.Equals(entry.AltName, fileName))
                    return entry;
            }
            return null;
        }

        public ZipContainerEntry GetContainerEntry(string fileName)
        {
            var entry = FindContainerEntry(fileName);
            if (entry == null)
            {
                throw new ZipEntryNotFoundException(string.Format("Файл с именем '{0}' не найден в контейнере среди файлов '{1}'", fileName, string.Join(", ", GetContainerNames())));
            }
            return entry;
        }

        public string[] GetContainerNames()
        {
            return Array.ConvertAll(containerEntries, entry => entry.Name);
        }

        public ZipContainerEntry[] ContainerEntries { get { return containerEntries; } }


        #region Private part

        private readonly ZipContainerEntry[] containerEntries;

        #endregion
    }

}
