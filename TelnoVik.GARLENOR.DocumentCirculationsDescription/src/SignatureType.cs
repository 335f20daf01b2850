/*
 * Signature type named by a role, which is passed to AbstractTypeName. It also carries a subject
 * type name and a display flag that starts true and can be cleared only by subclasses.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription
{
    public class SignatureType : AbstractTypeName
    {
        public SignatureType(string roleName, string subjectTypeName)
            : base(roleName)
        {
            this.subjectTypeName = subjectTypeName;
            // По умолчанию подпись отображается.
            isToBeShown = true;
        }

        public string SubjectTypeName
        {
            get { return subjectTypeName; }
        }

        public bool IsToBeShown
        {
            get { return isToBeShown; }
            protected set { isToBeShown = value; }
        }

        #region Поля

        /// <summary>
        /// Readonly, so the subject type name cannot change after construction.
        /// </summary>
        private readonly string subjectTypeName;
        private bool isToBeShown;

        #endregion
    }
}
