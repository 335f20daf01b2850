/*
 * Supplies the program version string that the OTP serializer writes into descriptions.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface IProgramVersionProvider
    {
        string GetProgramVersion();
    }
}
