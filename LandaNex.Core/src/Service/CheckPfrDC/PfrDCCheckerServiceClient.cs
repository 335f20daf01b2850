/*
 * Drives one check session over ICheckPfrDCService. BeginSession decrypts the password and reads
 * the first status. StartCheck uploads the package only for a New session. WaitForStatusIsChecked
 * polls using the supplied delays, and GetProtocol fetches the result. State between steps lives
 * in the PfrDCCheckInfo, whose status StartCheck and WaitForStatusIsChecked update, so callers
 * pass the same instance through in that order. Every status read goes through the private
 * GetCheckStatus, which throws on CheckFailed.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using TelnoVik.GARLENOR.Channel;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class PfrDCCheckerServiceClient : IPfrDCCheckerServiceClient
    {
        public PfrDCCheckerServiceClient(ICheckPfrDCService service)
        {
            this.service = service;
        }

        public PfrDCCheckInfo BeginSession(string sessionId, Certificate certificate, ICrypt crypt)
        {
            byte[] data = service.BeginSession(certificate, sessionId);
            // The decrypter uses the same certificate that was sent to the server, so only its
            // holder can read the password.
            IDecrypter decrypter = new Decrypter(crypt, certificate);
            // The session password is the server's reply, decrypted with the account certificate
            // and read as ASCII.
            string password = decrypter.Decrypt(data).DecodeString(Encoding.ASCII);
            // The status is read at once so the caller can tell a fresh session (New) from one
            // already checking or checked.
            CheckPfrDCStatus checkPfrDcStatus = GetCheckStatus(sessionId, password);
            return new PfrDCCheckInfo(sessionId, checkPfrDcStatus, password);
        }

        public CheckPfrDCStatus GetCheckStatus(PfrDCCheckInfo checkInfo)
        {
            return GetCheckStatus(checkInfo.SessionId, checkInfo.Password);
        }

        public void StartCheck(PfrDCCheckInfo checkInfo, IPFRReportDC dc)
        {
            // Only an Idle session gets the package; in any other state this is a no-op.
            if(checkInfo.CheckPfrDcStatus != CheckPfrDCStatus.New)
                return;
            byte[] bunches = CreateDCCheckPackage(dc);
            service.StartCheck(checkInfo.SessionId, checkInfo.Password, bunches);
            // The status is refreshed after the upload; if the server already reports Checked, the
            // wait that follows returns without sleeping.
            checkInfo.CheckPfrDcStatus = GetCheckStatus(checkInfo);
        }

        public void WaitForStatusIsChecked(PfrDCCheckInfo checkInfo, IEnumerable<int> checkTimeouts)
        {
            if(checkInfo.CheckPfrDcStatus == CheckPfrDCStatus.Checked)
                return;
            // With delays 1000, 2000 and 5000, there are at most three polls, after waits of 1 s,
            // 2 s and 5 s, before the timeout exception. An empty sequence throws at once unless
            // the status is already Checked.
            foreach(int checkTimeout in checkTimeouts)
            {
                // Waits before each poll, so even the first status check comes after the first
                // delay.
                Thread.CurrentThread.Join(checkTimeout);
                CheckPfrDCStatus status = GetCheckStatus(checkInfo);
                // The status is stored on every poll, so checkInfo holds the last status seen even
                // when the timeout exception is thrown.
                checkInfo.CheckPfrDcStatus = status;
                if(status == CheckPfrDCStatus.Checked)
                    return;
            }

            // Reached when the delays run out without Checked status.
            throw new CheckPfrServiceTimeoutException();
        }

        public CheckProtocolCollection GetProtocol(PfrDCCheckInfo checkInfo)
        {
            return service.GetProtocol(checkInfo.SessionId, checkInfo.Password);
        }

        private static byte[] CreateDCCheckPackage(IPFRReportDC dc)
        {
            var serializer = new CheckPfrDCPackageSerializer();
            // The factory builds the package from the dc, and the serializer turns it into bytes;
            // CheckPfrDCService gzips them before sending.
            CheckPfrDCPackage package = new CheckPfrDCPackageFactory().Create(dc);
            return serializer.Serialize(package);
        }

        /// <summary>
        /// A CheckFailed status is turned into CheckServiceFailedException at every poll.
        /// </summary>
        private CheckPfrDCStatus GetCheckStatus(string sessionId, string password)
        {
            CheckPfrDCStatus status = service.GetCheckStatus(sessionId, password);
            if(status == CheckPfrDCStatus.CheckFailed)
                throw new CheckServiceFailedException();

            return status;
        }

        private readonly ICheckPfrDCService service;
    }
}
