/*
 * Describes a file object that can read and write text in a given code page, copy, move, append,
 * delete and open streams. It also answers queries about paths, names, creation date, attributes
 * and size. Copy and move return the File at the destination. The interface is IComparable, so
 * files can be ordered.
 */
using System;
using System.IO;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core
{
    public interface IFile : IComparable
    {
        /// <summary>
        /// The text operations take a code page number that selects the encoding.
        /// </summary>
        string ReadString(int codePage);
        void WriteString(string s, int codePage);
        void AppendString(string s, int codePage);

        [NotNull]
        File CopyTo([NotNull] Directory destinationDirectory);

        [NotNull]
        File CopyTo([NotNull] File destination);

        [NotNull]
        File MoveTo([NotNull] File destination);

        [NotNull]
        File MoveTo([NotNull] Directory destinationDirectory);

        void Append([NotNull] File appendee);
        void Delete();

        [NotNull]
        FileStream GetStream(FileMode fileMode);

        [NotNull]
        BinaryWriter GetWriter(FileMode fileMode);

        void Write([NotNull] BinaryData content);
        string Extension { get; }
        string Name { get; }
        string NameWithoutExtension { get; }

        [NotNull]
        Directory Directory { get; }

        [NotNull]
        string FullPath { get; }

        DateTime CreationDateTime { get; }
        string ShortFullPath { get; }

        [NotNull]
        BinaryData Content { get; }

        bool Exists { get; }
        bool ReadOnly { get; set; }
        bool Hidden { get; }
        int Length { get; }
        long LongLength { get; }
    }
}
