/*
 * Declares the dual core COM interface marked OldCOMType, under a fixed Guid that COM clients bind
 * to. It covers initialization, update and certificate queries, creating, finding and removing
 * report DCs, listing accounts, checking and sending reports, log requests and handling bad DC
 * records. Many actions come in sets: a Can method to ask first, a method returning a _Job, and an
 * Immediate variant returning bool.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("0969E210-F8BC-3B88-B111-6C239833F7B9"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [OldCOMType]
    public interface _LandaNexCore
    {
        void Initialize(string newClientId, string newClientVersion);
        _UpdateVersionInfo GetUpdateVersionInfo();
        void ShowCertificate(_Certificate certificate, string description);
        void ValidateOwnCertificate();
        IEnumerable GetActiveMNSReportDCs();
        _MNSReportDC FindMNSReportDC(Guid dcId);
        /// <summary>
        /// Report DCs can be created from raw bytes here, from a file path, or from a string
        /// through CreateReportDCString.
        /// </summary>
        _MNSReportDC CreateReportDC(byte[] reportContent);
        _MNSReportDC CreateReportDCFromFile(string path);
        bool CanRemoveDC(_MNSReportDC mnsReportDC);
        void RemoveDC(_MNSReportDC mnsReportDC);
        IEnumerable GetActiveAccounts();
        IEnumerable GetAllAccounts();
        IEnumerable GetActiveAccountsByOrganization(string inn, string kpp);
        bool CanCheckReport(_MNSReportDC mnsReportDC);
        _Job CheckReport(_MNSReportDC mnsReportDC);
        bool CheckReportImmediate(_MNSReportDC mnsReportDC);
        bool CanSendReport(_MNSReportDC mnsReportDC);
        _Job SendReport(_MNSReportDC mnsReportDC);
        bool SendReportImmediate(_MNSReportDC mnsReportDC);
        void RequestLog();
        void RequestLogForPeriod(DateTime from, DateTime to);
        void RequestLogForAccounts(IEnumerable accounts);
        void RequestLogForPeriodForAccounts(DateTime from, DateTime to, IEnumerable accounts);
        IEnumerable GetAllBadDCInfos();
        void RemoveBadDCInfo(_BadDCInfo badDCInfo);
        void RetryRequestPackage(_BadDCInfo badDCInfo);
        /// <summary>
        /// Placed after RetryRequestPackage rather than beside the other create methods. A dual
        /// interface's vtable follows declaration order, so moving members would break clients
        /// bound to this Guid, and new members go at the end.
        /// </summary>
        _MNSReportDC CreateReportDCString(string reportContent);
        _JobExecuter JobExecuter { get; }
        _CoreSettingProxy CoreSetting { get; }
    }
}
