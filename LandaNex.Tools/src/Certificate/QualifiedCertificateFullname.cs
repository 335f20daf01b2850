/*
 * Holds a surname, first name and middle name. Each part is trimmed, has its underscores turned
 * into spaces, and is null when blank; the two-argument constructor derives the first and middle
 * names from one given-name string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Certificate
{
    public class QualifiedCertificateFullname
    {
        public QualifiedCertificateFullname(string surname, string firstname, string middlename)
        {
            Surname = GetTrimmedNullOrNotEmpty(surname);
            Firstname = GetTrimmedNullOrNotEmpty(firstname);
            Middlename = GetTrimmedNullOrNotEmpty(middlename);
        }

        public QualifiedCertificateFullname(string surname, string givenName)
        {
            Surname = GetTrimmedNullOrNotEmpty(surname);
            ParseGivenName(givenName);
        }

        public string Surname { get; private set; }
        public string Firstname { get; private set; }
        public string Middlename { get; private set; }

        /// <summary>
        /// Splits on single spaces after trimming. One part sets only Firstname, two parts set
        /// Firstname and Middlename, and three or more leave both null. Underscores are replaced
        /// only afterwards, so "a_b c" gives Firstname "a b" and Middlename "c", while "a  b"
        /// splits into three parts and yields nothing.
        /// </summary>
        private void ParseGivenName([CanBeNull] string givenName)
        {
            if(givenName == null)
                return;
            var names = givenName.Trim().Split(' ');
            if(names.Length > 2)
                return;
            Firstname = GetTrimmedNullOrNotEmpty(names[0]);
            if(names.Length == 2)
                Middlename = GetTrimmedNullOrNotEmpty(names[1]);
        }

        [CanBeNull]
        private static string GetTrimmedNullOrNotEmpty(string str)
        {
            if(str == null)
                return null;
            string result = str.Trim();
            return !string.IsNullOrEmpty(result) ? result.Replace('_', ' ').Trim() : null;
        }
    }
}
