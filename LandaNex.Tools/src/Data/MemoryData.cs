/*
 * Wraps a byte array as always-available IDataWithSize whose stream covers only the first Size
 * bytes; the array is kept by reference, not copied.
 */
using System;
using System.IO;
using System.Linq;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public class MemoryData : IDataWithSize
    {
        public static MemoryData Empty { get; } = new MemoryData(new byte[0]);

        /// <summary>
        /// The null guard in the chained call lets the other constructor throw
        /// ArgumentNullException instead of failing on content.Length.
        /// </summary>
        public MemoryData([NotNull] byte[] content)
            : this(content, (content != null ? content.Length : 0))
        {
        }

        public MemoryData([NotNull] byte[] content, int count)
        {
            this.content = content ?? throw new ArgumentNullException("content");
            Size = count;
        }

        public Stream GetStream()
        {
            // Each call returns an independent read-only stream over the same buffer, so readers
            // do not share positions.
            return new MemoryStream(content, 0, (int)Size, false);
        }

        public long Size { get; }
        public bool IsAvailable { get { return true; } }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // Requires the exact same runtime type, so a subclass instance never equals a plain
            // MemoryData.
            if(obj.GetType() != this.GetType())
                return false;
            return Equals((MemoryData)obj);
        }

        /// <summary>
        /// Hashes only Size, which equal instances always share, so the hash stays consistent with
        /// Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Size.GetHashCode();
        }

        protected bool Equals(MemoryData other)
        {
            return Size == other.Size && content.SequenceEqual(other.content);
        }

        private readonly byte[] content;
    }
}
