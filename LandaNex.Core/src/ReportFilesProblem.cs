/*
 * Value object describing one problem with a report file, compared by problem type, attachment
 * type and filename.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class ReportFilesProblem
    {
        public ReportFilesProblem(ReportFilesProblemType problemType, ReportAttachmentType attachmentType, string filename)
        {
            ProblemType = problemType;
            AttachmentType = attachmentType;
            Filename = filename;
        }

        protected bool Equals(ReportFilesProblem other)
        {
            return ProblemType == other.ProblemType && string.Equals(Filename, other.Filename) && AttachmentType == other.AttachmentType;
        }

        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a subclass instance never equals a base instance
            // even with the same values.
            if(obj.GetType() != GetType())
                return false;
            return Equals((ReportFilesProblem)obj);
        }

        /// <summary>
        /// Uses the same three properties as Equals; unchecked lets the multiply-by-397 steps wrap
        /// on overflow instead of throwing. For example ProblemType 1, Filename null,
        /// AttachmentType 2 gives (1*397)*397 ^ 2 = 157611.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)ProblemType;
                hashCode = (hashCode * 397) ^ (Filename != null ? Filename.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)AttachmentType;
                return hashCode;
            }
        }

        /// <summary>
        /// Set only by the constructor here, so the hash stays stable while an instance sits in a
        /// hash set.
        /// </summary>
        public ReportFilesProblemType ProblemType { get; private set; }
        public ReportAttachmentType AttachmentType { get; private set; }
        public string Filename { get; private set; }
    }
}
