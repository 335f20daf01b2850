/*
 * Base for primitive elements and the fallback for primitive tags with no dedicated reader: the
 * constructor reads the content with Bytes.ReadChecked(octets, length), and DER serialization
 * returns those bytes unchanged. Content returns the stored array itself, not a copy.
 */
using System.IO;
using System.Text;
using Copypasted.JetBrains.Annotations;
using TelnoVik.GARLENOR.Cryptography.Utilities;

namespace TelnoVik.GARLENOR.Cryptography.AsnParser
{
    internal class AsnPrimitiveType : AsnType
    {
        [NotNull]
        private readonly byte[] content;

        public AsnPrimitiveType([NotNull] Stream octets, [NotNull] AsnTypeIdentifier id, int length)
            : base(id)
        {
            content = Bytes.ReadChecked(octets, length);
        }

        [NotNull]
        public override string ToString()
        {
            string octetsDescription = GetOctetsDescription();
            return string.Format("{0} {1}", base.ToString(), octetsDescription);
        }

        [NotNull]
        public byte[] Content
        {
            get { return content; }
        }

        [NotNull]
        internal override byte[] SerializeContentDer()
        {
            return content;
        }

        [NotNull]
        protected string GetOctetsDescription()
        {
            var builder = new StringBuilder();
            for (int i = 0; i < content.Length; i++)
                builder.Append(content[i].ToString("X2"));
            // Hex is uppercase, two digits per byte, after the byte count, e.g. "(length = 2)
            // 0A1B".
            return string.Format("(length = {0}) {1}", content.Length, builder);
        }
    }
}
