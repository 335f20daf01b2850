/*
 * Holds a constructed element as an ordered list of child elements, read recursively through
 * AsnTypeFactory.LoadType or built with Add, and writes it back as DER or as an indented text
 * tree. With a definite length the reader takes children until exactly that many bytes are
 * consumed; with length -1 it reads until an end-of-contents child, which stays in the list as the
 * last item.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Copypasted.JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    internal class AsnConstructedType : AsnType
    {
        [NotNull]
        private readonly List<AsnType> items;

        public AsnConstructedType([NotNull] Stream octets, [NotNull] AsnTypeIdentifier id, int length)
            : base(id)
        {
            items = new List<AsnType>();
            if (length == -1)
            {
                AsnType asnType;
                do
                {
                    asnType = AsnTypeFactory.LoadType(octets);
                    items.Add(asnType);
                } while (!(asnType is AsnEndOfContentsType));
            }
            else
            {
                long startPosition = octets.Position;
                // Progress is measured by the stream's Position, so the stream must be able to
                // report it.
                while (octets.Position - startPosition < length)
                {
                    AsnType loadType = AsnTypeFactory.LoadType(octets);
                    if (loadType is AsnEndOfContentsType)
                        throw new AsnFormatException(string.Format("При разборе constructed type с позиции {0} с определенной длинной в {1} наткнулись на end-of-contents", startPosition, length));
                    items.Add(loadType);
                }
                // A last child that overruns, e.g. a 6-byte child under length 5, leaves the
                // position past the end and is rejected here.
                if (octets.Position - startPosition != length)
                    throw new AsnFormatException();
            }
        }

        public AsnConstructedType(AsnTypeIdentifier id)
            : base(id)
        {
            items = new List<AsnType>();
        }

        public void Add([NotNull] AsnType type)
        {
            items.Add(type);
        }

        public void ClearItems()
        {
            items.Clear();
        }

        [NotNull]
        public override string GetDescription()
        {
            if (items.Count == 0)
                return ToString();
            var result = new List<string>();
            for (int i = 0; i < items.Count; i++)
            {
                // Every line of a child's possibly multi-line description gets the indent, so each
                // nesting level adds one more prefix.
                string[] lines = items[i].GetDescription().Split('\n');
                for (int j = 0; j < lines.Length; j++)
                    result.Add(indent + lines[j]);
            }
            return ToString() + "\n" + string.Join("\n", result.ToArray());
        }

        [NotNull]
        public AsnConstructedType GetConstructedSubtype(int index)
        {
            if (index >= items.Count)
                throw new AsnFormatException();
            return (AsnConstructedType)items[index];
        }

        [NotNull]
        public AsnType[] Items
        {
            // Returns a copy; changing the array does not touch the children.
            get { return items.ToArray(); }
        }

        [NotNull]
        internal override byte[] SerializeContentDer()
        {
            var result = new List<byte>();
            // DER content is each child's full encoding concatenated in list order.
            for (int i = 0; i < items.Count; i++)
                result.AddRange(items[i].SerializeDer());
            return result.ToArray();
        }

        private const string indent = "|  ";
    }
}
