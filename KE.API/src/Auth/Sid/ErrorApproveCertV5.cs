/*
 * Error payload with only an ApproveCertError code, which defaults to UnknownError.
 */
namespace KE.API.Auth.Sid
{
    internal struct ErrorApproveCertV5
    {
        public ApproveCertError Code;
    }
}
