/*
 * Holds a subject's id and type as strings fixed at construction. It mirrors the PackageTransfer
 * class of the same name but is a separate type in another namespace.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.SubjectDescriptionRequest
{
    public class SubjectDescription
    {
        public SubjectDescription(string subjectId, string subjectType)
        {
            this.subjectId = subjectId;
            this.subjectType = subjectType;
        }

        public string SubjectId { get { return subjectId; } }
        public string SubjectType { get { return subjectType; } }

        private SubjectDescription()
        {
        }

        private string subjectId;
        private string subjectType;
    }
}
