/*
 * Carries the subject id and type of a description request, both strings fixed at construction.
 * The private empty constructor is reachable from outside only by reflection.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.SubjectDescriptionRequest
{
    public class SubjectDescriptionRequest
    {
        public SubjectDescriptionRequest(string subjectId, string subjectType)
        {
            this.subjectId = subjectId;
            this.subjectType = subjectType;
        }

        public string SubjectId { get { return subjectId; } }
        public string SubjectType { get { return subjectType; } }

        private SubjectDescriptionRequest()
        {
        }

        private string subjectId;
        private string subjectType;
    }
}
