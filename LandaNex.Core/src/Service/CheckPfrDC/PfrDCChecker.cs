/*
 * Runs a server-side check of a PFR report and returns the protocols. If the report already stores
 * a check password, the session is reused unless the server reports it as New. Otherwise a session
 * is opened and its password is saved on the report. The check is then started if needed, polled
 * until checked using the report's timeout schedule, and its protocols are fetched. Network
 * failures surface as CheckServiceUnavailableException.
 */
using System.Linq;
using System.Net;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC
{
    public class PfrDCChecker : IPfrDCChecker
    {
        public PfrDCChecker(ICheckPfrBunchesTimoutsGenerator timeoutsGenerator, ICheckPfrServiceFactory checkPfrServiceFactory)
        {
            this.timeoutsGenerator = timeoutsGenerator;
            this.checkPfrServiceFactory = checkPfrServiceFactory;
        }

        public CheckProtocolCollection CheckDC(ICryptServiceOld cryptService, IDCManager dcManager, IAccount account, IPFRReportDC dc)
        {
            try
            {
                return CheckBunchInternal(cryptService, dcManager, account, dc);
            }
            catch(WebException exception)
            {
                // Only WebException is translated; other exceptions from the session steps pass
                // through unchanged.
                throw new CheckServiceUnavailableException(exception);
            }
        }

        private CheckProtocolCollection CheckBunchInternal(ICryptServiceOld cryptService, IDCManager dcManager, IAccount account, IPFRReportDC dc)
        {
            // A report whose bunches all lack content, including one with no bunches, gets an
            // empty collection without contacting the server.
            if(dc.GetBunches().All(b => !b.HasContent()))
                return new CheckProtocolCollection();

            // The report id serves as the session id, so repeated checks of the same report use
            // the same session id.
            string sessionId = dc.Id.ToString();
            ICheckPfrDCService checkPfrDCService = checkPfrServiceFactory.Create(account);
            var crypt = cryptService.CreateCrypt(TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography.CryptographyTypes.CryptoApi);
            var pfrDCChecker = new PfrDCCheckerServiceClient(checkPfrDCService);
            PfrDCCheckInfo checkInfo;
            if(string.IsNullOrEmpty(dc.CheckPassword))
            {
                checkInfo = pfrDCChecker.BeginSession(sessionId, account.Certificate, crypt);
                dcManager.SetCheckPassword(dc, checkInfo.Password);
            }
            else
            {
                // Created with status Checking, which on its own keeps the StartCheck step below
                // from running for a reused session.
                checkInfo = new PfrDCCheckInfo(sessionId, CheckPfrDCStatus.Checking, dc.CheckPassword);
                CheckPfrDCStatus status = pfrDCChecker.GetCheckStatus(checkInfo);
                if(status == CheckPfrDCStatus.New)
                {
                    checkInfo = pfrDCChecker.BeginSession(sessionId, account.Certificate, crypt);
                    dcManager.SetCheckPassword(dc, checkInfo.Password);
                }
            }

            if(checkInfo.CheckPfrDcStatus == CheckPfrDCStatus.New)
                pfrDCChecker.StartCheck(checkInfo, dc);
            pfrDCChecker.WaitForStatusIsChecked(checkInfo, timeoutsGenerator.GetTimeouts(dc));
            return pfrDCChecker.GetProtocol(checkInfo);
        }

        private readonly ICheckPfrBunchesTimoutsGenerator timeoutsGenerator;
        private readonly ICheckPfrServiceFactory checkPfrServiceFactory;
    }
}
