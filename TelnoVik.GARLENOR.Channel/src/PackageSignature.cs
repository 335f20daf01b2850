/*
 * Holds one signature's bytes together with its role and subject type; serializers look signatures
 * up by role and write the bytes as their own archive entries.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public class PackageSignature
    {
        private readonly string role;
        private readonly string subjectType;
        private readonly byte[] contentBytes;

        public PackageSignature(byte[] contentBytes, string role, string subjectType)
        {
            this.contentBytes = contentBytes;
            this.role = role;
            this.subjectType = subjectType;
        }

        /// <summary>
        /// Without a subject type, the empty string is stored, which the Format3 serializer writes
        /// as an empty subjectType attribute.
        /// </summary>
        public PackageSignature(byte[] contentBytes, string role): this(contentBytes, role, "")
        {
        }

        public string Role
        {
            get { return role; }
        }

        public string SubjectType
        {
            get { return subjectType; }
        }

        public byte[] ContentBytes
        {
            get { return contentBytes; }
        }
    }
}
