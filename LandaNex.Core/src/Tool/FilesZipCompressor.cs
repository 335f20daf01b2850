/*
 * Collects files and writes them as entries of one zip archive, either to a new file or to any
 * writable stream. AddFiles only records the files; each one is opened and read during Compress,
 * so the files must exist and be readable at that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;
using File = TelnoVik.GARLENOR.Core.File;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class FilesZipCompressor
    {
        public void AddFiles([NotNull] params IFile[] files)
        {
            // The foreach casts each IFile to File, so every passed object must be a File.
            foreach (File file in files)
            {
                filesToCompress.Add(file);
            }
        }

        public void Compress([NotNull] File outputFile)
        {
            // CreateNew makes this throw IOException when the output file already exists.
            using (var stream = outputFile.GetStream(FileMode.CreateNew))
            {
                Compress(stream);
            }
        }

        public void Compress([NotNull] Stream outputStream)
        {
            if (!outputStream.CanWrite)
            {
                throw new ArgumentException("Выходной поток не поддерживает запись.");
            }

            using (IZipCompressor compressor = new ZipCompressor(outputStream))
            {
                foreach (var file in filesToCompress)
                {
                    using (var stream = System.IO.File.Open(file.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        compressor.AddEntry(file.Name, stream);
                    }
                }
            }
        }

        private readonly List<File> filesToCompress = new List<File>();
    }
}
