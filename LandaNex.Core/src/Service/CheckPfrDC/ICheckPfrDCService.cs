/*
 * Session-based check service: BeginSession takes a certificate and returns bytes, and the other
 * three calls each take the session id and a password.
 */
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public interface ICheckPfrDCService
    {
        byte[] BeginSession(Certificate certificate, string sessionId);
        void StartCheck(string sessionId, string password, byte[] packContent);
        CheckPfrDCStatus GetCheckStatus(string sessionId, string password);
        CheckProtocolCollection GetProtocol(string sessionId, string password);
    }
}
