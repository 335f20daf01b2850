/*
 * Exposes the core's reporting, account, job and settings operations to COM clients as one facade.
 * Initialize passes the client id and version to ci.CreateCore, and the core-backed members then
 * reach the core through ci.Core. Objects handed out are adapters built by ConvertHelper or by the
 * adapters' Create methods. Objects passed back in are cast to those same adapter classes to
 * unwrap the core object, so a client must return only instances it received from this API. Some
 * operations come in two forms: one builds a job, and one ending in Immediate calls OldFnsCore
 * directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Settings;
using TelnoVik.GARLENOR.LandaNex.Integration.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools;
using AccountCertificateValidator = TelnoVik.GARLENOR.LandaNex.Core.Tool.AccountCertificateValidator;
using RussianEncodings = TelnoVik.GARLENOR.LandaNex.Tools.RussianEncodings;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("BEA6F7B6-9451-3F59-8233-D4D7DA55BF36")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    public class LandaNexCoreCOMAdapter : _LandaNexCore
    {
        /// <summary>
        /// Holds the core for the lifetime of this adapter. CoreSetting checks that the core exists
        /// through CheckCoreCreated; the other members use ci.Core directly.
        /// </summary>
        [NotNull] private readonly IntegratorsLandaNexCoreInitializer ci = new IntegratorsLandaNexCoreInitializer();

        public void Initialize(string newClientId, string newClientVersion)
        {
            ci.CreateCore(newClientId, newClientVersion);
        }

        public _UpdateVersionInfo GetUpdateVersionInfo()
        {
            // No update check is made. The result always reports an actual version with an empty
            // update URL.
            return UpdateVersionInfoCOMAdapter.Create(new UpdateVersionInfo(string.Empty, UpdateVersionInfo.VersionStatusType.Actual));
        }

        public void ShowCertificate(_Certificate certificate, string description)
        {
            // The cast throws InvalidCastException for any _Certificate that is not a
            // CertificateCOMAdapter.
            var cryptCertificate = ((CertificateCOMAdapter)certificate).Certificate.GetX509Certificate();
            new Core.Tool.CertificateViewer().Show(cryptCertificate, null, description);
        }

        public void ValidateOwnCertificate()
        {
            var validator = new AccountCertificateValidator();
            // Stops at the first active account whose certificate is missing or ambiguous by
            // common name. Any other status is accepted. With no active accounts, the method
            // returns without error.
            foreach (var acc in ci.Core.AccountCore.GetActiveAccounts())
            {
                switch (validator.GetAccountCertificateStatus(acc))
                {
                    case AccountCertificateValidator.CertificateStatus.Missing:
                        throw new System.Exception("Сертификат пользователя " + acc.Title + " не найден среди личных сертификатов");
                    case AccountCertificateValidator.CertificateStatus.AmbiguousCommonName:
                        throw new System.Exception("Сертификат пользователя " + acc.Title + " неоднозначно задается своим именем среди личных сертификатов");
                }
            }
        }

        public System.Collections.IEnumerable GetActiveMNSReportDCs()
        {
            // Select is deferred, so each DC is converted only when the COM client enumerates the
            // result.
            return ci.Core.OldFnsCore.GetActiveDCs().Select(ConvertHelper.MNSReportDCConvert);
        }

        public _MNSReportDC FindMNSReportDC(System.Guid dcId)
        {
            return MNSReportDCCOMAdapter.Create(ci.Core.OldFnsCore.FindDC(dcId));
        }

        public _MNSReportDC CreateReportDC(byte[] reportContent)
        {
            return MNSReportDCCOMAdapter.Create(ci.Core.OldFnsCore.CreateDC(reportContent));
        }

        public _MNSReportDC CreateReportDCFromFile(string path)
        {
            return MNSReportDCCOMAdapter.Create(ci.Core.OldFnsCore.CreateDCFromFile(path));
        }

        public bool CanRemoveDC(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            return ci.Core.DCCommonCore.CanRemoveDC(coreReportDC.MNSReportDC);
        }

        public void RemoveDC(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            ci.Core.DCCommonCore.RemoveDC(coreReportDC.MNSReportDC);
        }

        public System.Collections.IEnumerable GetActiveAccounts()
        {
            return ci.Core.AccountCore.GetActiveAccounts().Select(ConvertHelper.AccountConvert);
        }

        public System.Collections.IEnumerable GetAllAccounts()
        {
            return ci.Core.AccountCore.GetAllAccounts().Select(ConvertHelper.AccountConvert);
        }

        public System.Collections.IEnumerable GetActiveAccountsByOrganization(string inn, string kpp)
        {
            var accounts = new List<Core.Data.IAccount>();
            foreach (var account in ci.Core.AccountCore.GetActiveAccounts())
            {
                foreach (var organization in account.FnsOrganizations)
                {
                    // Each organization is cast to Organization, so any other implementation
                    // throws InvalidCastException. INN and KPP are compared with ordinary string
                    // equality, so both must match exactly.
                    var org = (Core.Data.Subjects.Organization)organization;
                    if (org.Inn == inn && org.Kpp == kpp)
                    {
                        accounts.Add(account);
                        // Break after the first match so each account is added once. For example,
                        // an account with two matching organizations is still returned only once.
                        break;
                    }
                }
            }
            return accounts.Select(ConvertHelper.AccountConvert);
        }

        public bool CanCheckReport(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            return ci.Core.GetDCCore<IFnsCore>().CanCheck(coreReportDC.MNSReportDC);
        }

        public _Job CheckReport(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            // The job is returned wrapped, but this method does not add it to JobQueueManager,
            // unlike the RequestLog methods.
            var job = ci.Core.GetDCCore<IFnsCore>().CreateCheckJob(coreReportDC.MNSReportDC);
            return JobCOMAdapter.Create(job);
        }

        public bool CheckReportImmediate(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            // The Immediate form calls OldFnsCore and returns its boolean result instead of a job.
            return ci.Core.OldFnsCore.CheckReportImmediate(coreReportDC.MNSReportDC);
        }

        public bool CanSendReport(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            return ci.Core.GetDCCore<IFnsCore>().CanSend(coreReportDC.MNSReportDC, false);
        }

        public _Job SendReport(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            var job = ci.Core.GetDCCore<IFnsCore>().CreateSendJob(coreReportDC.MNSReportDC, false);
            return JobCOMAdapter.Create(job);
        }

        public bool SendReportImmediate(_MNSReportDC mnsReportDC)
        {
            var coreReportDC = (MNSReportDCCOMAdapter)mnsReportDC;
            return ci.Core.OldFnsCore.SendReportImmediate(coreReportDC.MNSReportDC);
        }

        public void RequestLog()
        {
            // The adapters produced by GetActiveAccounts are passed straight back into
            // GetAccounts, which unwraps them to core accounts.
            RequestLogForAccounts(GetActiveAccounts());
        }

        public void RequestLogForAccounts(System.Collections.IEnumerable accounts)
        {
            var coll = ci.Core.GetDCCore<IFnsCore>().RequestLog(GetAccounts(accounts));
            // The log request jobs are added to the job queue here instead of being returned to
            // the caller.
            ci.Core.JobQueueManager.AddJobs(coll);
        }

        public void RequestLogForPeriod(System.DateTime from, System.DateTime to)
        {
            RequestLogForPeriodForAccounts(from, to, GetActiveAccounts());
        }

        public void RequestLogForPeriodForAccounts(System.DateTime from, System.DateTime to, System.Collections.IEnumerable accounts)
        {
            var coll = ci.Core.GetDCCore<IFnsCore>().RequestLogForPeriod(GetAccounts(accounts), @from, to);
            ci.Core.JobQueueManager.AddJobs(coll);
        }

        public System.Collections.IEnumerable GetAllBadDCInfos()
        {
            return ci.Core.BadDCCore.GetSuitable().Select(ConvertHelper.BadDCInfoConvert);
        }

        public void RemoveBadDCInfo(_BadDCInfo badDCInfo)
        {
            var coreBadDCInfo = (BadDCInfoCOMAdapter)badDCInfo;
            // Removal is by the Id of the wrapped BadDCInfo.
            ci.Core.BadDCCore.Remove(coreBadDCInfo.BadDCInfo.Id);
        }

        public void RetryRequestPackage(_BadDCInfo badDCInfo)
        {
            var coreBadDCInfo = (BadDCInfoCOMAdapter)badDCInfo;
            // A new Guid is generated on every call.
            ci.Core.BadDCCore.RetryRequestPackage(coreBadDCInfo.BadDCInfo, System.Guid.NewGuid());
        }

        public _MNSReportDC CreateReportDCString(string reportContent)
        {
            // The string is encoded with RussianEncodings.Enc1251, and the bytes go to the same
            // CreateDC that CreateReportDC uses.
            return MNSReportDCCOMAdapter.Create(ci.Core.OldFnsCore.CreateDC(RussianEncodings.Enc1251.GetBytes(reportContent)));
        }

        public _CoreSettingProxy CoreSetting
        {
            get
            {
                // Only this member calls CheckCoreCreated before returning. The proxy it returns
                // does not itself use the core.
                ci.CheckCoreCreated();
                return CoreSettingProxy.Create();
            }
        }

        public _JobExecuter JobExecuter
        {
            // A new adapter is built on each read. Every adapter wraps the core's JobQueueManager
            // and JobExecutor, so all of them act on the same queue.
            get { return JobExecuterCOMAdapter.Create(ci.Core.JobQueueManager, ci.Core.JobExecutor); }
        }

        private static List<Core.Data.IAccount> GetAccounts(System.Collections.IEnumerable accounts)
        {
            // Cast throws InvalidCastException if any element is not an AccountCOMAdapter. ToList
            // materializes the list, so the core receives a concrete List.
            return accounts.Cast<AccountCOMAdapter>().Select(t => t.Account).ToList();
        }
    }
}
