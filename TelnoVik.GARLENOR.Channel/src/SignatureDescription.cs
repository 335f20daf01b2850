/*
 * Describes one signature by role, subject type and the file name holding its bytes; it is the
 * name-based counterpart of PackageSignature, used inside DocumentDescription.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public class SignatureDescription
    {
        private readonly string role;
        private readonly string subjectType;
        private readonly string contentFilename;

        public SignatureDescription(string role, string subjectType, string contentFilename)
        {
            this.role = role;
            this.subjectType = subjectType;
            this.contentFilename = contentFilename;
        }

        public string Role
        {
            get { return role; }
        }

        public string SubjectType
        {
            get { return subjectType; }
        }

        public string ContentFilename
        {
            get { return contentFilename; }
        }
    }
}
