/*
 * Supplies the identity translator for all six naming domains, so a serializer built with it
 * writes package names unchanged. One instance is shared by every property, which works because
 * the translator keeps no state between calls.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public class TrivialOtpTranslatorCollection : IOtpTranslatorCollection
    {
        private readonly TrivialOtpTranslator translator = new TrivialOtpTranslator();

        #region IOtpTranslatorCollection Members

        public IOtpTranslator ContentTypeTranslator
        {
            get { return translator; }
        }

        public IOtpTranslator SubjectTypeTranslator
        {
            get { return translator; }
        }

        public IOtpTranslator RoleTranslator
        {
            get { return translator; }
        }

        public IOtpTranslator TransactionTypeTranslator
        {
            get { return translator; }
        }

        public IOtpTranslator DocumentTypeTranslator
        {
            get { return translator; }
        }

        public IOtpTranslator DCTypeTranslator
        {
            get { return translator; }
        }

        #endregion
    }
}
