/*
 * Derives reproducible document GUIDs from a circulation GUID and a slot index; info, body and
 * confirmation take slots 0 to 2, and attachments start from 3.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Letter
{
    internal static class DocumentIDGenerator
    {
        public const int InfoIndex = 0;
        public const int BodyIndex = 1;
        public const int ConfirmationIndex = 2;
        public const int AttachmentsBaseIndex = 3;

        public static Guid GetDocumentID(Guid dcId, int documentIndex)
        {
            var bytes = dcId.ToByteArray();
            var incBytes = new byte[8];
            Array.Copy(bytes, incBytes, 8);
            // On little-endian hardware, index 2 turns byte 0 from 0x10 into 0x12, with carries
            // into the next bytes; bytes 8 to 15 stay unchanged.
            Array.Copy(BitConverter.GetBytes(BitConverter.ToUInt64(incBytes, 0) + (ulong)documentIndex), bytes, 8);
            return new Guid(bytes);
        }
    }
}
