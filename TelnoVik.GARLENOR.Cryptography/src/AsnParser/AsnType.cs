/*
 * Root of the element tree: stores the identifier and builds the DER encoding as identifier bytes,
 * a definite length and the content supplied by the SerializeContentDer override. Clone serializes
 * the element and parses the bytes back through AsnTypeFactory, so the copy is a new tree of
 * parsed types.
 */
using System;
using System.IO;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    public class AsnType : ICloneable
    {
        private readonly AsnTypeIdentifier id;

        internal AsnType([NotNull] AsnTypeIdentifier id)
        {
            this.id = id;
        }

        [NotNull]
        public virtual string GetDescription()
        {
            return ToString();
        }

        [NotNull]
        public override string ToString()
        {
            // Context-specific tags print only their form and number; other classes print the
            // whole identifier.
            if (id.Class == AsnTypeClass.ContextSpecific)
                return string.Format("Context specific {0} {1}", Id.Primitive ? "primitive" : "constructed", Id.Number);
            return string.Format("{0} id=({1})", Id.Primitive ? "Primitive" : "Constructed", Id);
        }

        [NotNull]
        public byte[] SerializeDer()
        {
            byte[] content = SerializeContentDer();
            var length = new AsnLength(content.Length);
            return Bytes.Join(id.Serialize(), length.SerializeDer(), content);
        }

        [NotNull]
        public object Clone()
        {
            AsnType result = AsnTypeFactory.LoadType(new MemoryStream(SerializeDer()));
            if (result == null)
                throw new Exception();
            return result;
        }

        internal virtual byte[] SerializeContentDer()
        {
            // Only subclasses that override this can be serialized or cloned.
            throw new NotSupportedException();
        }

        internal AsnTypeIdentifier Id
        {
            get { return id; }
        }
    }
}
