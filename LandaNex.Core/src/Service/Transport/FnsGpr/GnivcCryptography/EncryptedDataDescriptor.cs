/*
 * Reads the recipient certificate hash from the header of encrypted data. The header starts with a
 * version int that must equal 1. A length-prefixed block and a length-prefixed string follow and
 * are skipped, and the next length-prefixed block is returned as the hash.
 */
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr.GnivcCryptography
{
    internal class EncryptedDataDescriptor : IEncryptedDataDescriptor
    {
        public byte[] GetRecipientCertificateHash([NotNull] byte[] data)
        {
            var reader = new BinaryDataReader(data.AsBinaryData());

            var version = reader.ReadInt();
            if (version != EncryptedDataDescriptor.version)
                throw new CryptException(string.Format("Версия {0} формата зашифрованных данных не поддерживается - поддерживается только версия {1}", version, EncryptedDataDescriptor.version));
            reader.ReadVar();
            reader.ReadString();
            return reader.ReadVar();
        }

        private const int version = 1;

        private class BinaryDataReader
        {
            public BinaryDataReader([NotNull] BinaryData data)
            {
                this.data = data;
            }

            /// <summary>
            /// Assembles four bytes little-endian; for example, bytes 01 02 00 00 give 0x0201,
            /// which is 513.
            /// </summary>
            public int ReadInt()
            {
                var bytes = data.ReadChecked(4);
                var result = 0;
                for(int i = 3; i >= 0; i--)
                    result = (result << 8) + bytes[i];
                return result;
            }

            /// <summary>
            /// Each block is a four-byte length followed by that many bytes, so a length of 3
            /// consumes seven bytes in all.
            /// </summary>
            [NotNull]
            public byte[] ReadVar()
            {
                var length = ReadInt();
                return data.ReadChecked(length);
            }
            
            [NotNull]
            public string ReadString()
            {
                var length = ReadInt();
                return data.ReadChecked(length).DecodeString(RussianEncodings.Enc1251);
            }

            private readonly BinaryData data;
        }
    }
}
