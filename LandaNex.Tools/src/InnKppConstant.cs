/*
 * Length and regex rules for INN values. Legal entities use 10 digits and individuals 12, and
 * InnPattern accepts exactly one of these, so 1234567890 matches while a 11-digit value does not.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class InnKppConstant
    {
        public const int LegalEntityInnLength = 10;
        public const int IndividualInnLength = 12;
        public const string InnPattern = @"^(\d{10}|\d{12})$";
        public const string UNPattern = @"^(\d{10}|\d{12})-\d{4}[0-9A-Z]{2}\d{3}-\d{12}$";
    }
}
