/*
 * Client-side contract for the server web service. It exchanges raw package bytes, queries news
 * and event logs, fetches and sends report and letter packages, looks up certificates and
 * warrants, and reports server time and info. Uri and Invoker are declared non-null, and Invoker
 * can be replaced after creation.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IKEWebService
    {
        /// <summary>
        /// Bytes go in and bytes come out. Serializing and deserializing the package is left to the
        /// caller, as PackageFormat4RequesterBase does.
        /// </summary>
        byte[] ExchangePackage(byte[] serializedPackage);
        bool LandaNexNeedsUpdate(string landaNexVersion);
        ResponseNewsLog RequestInformation2(string infoType, RequestNewsLog request);
        SelectedEvents RequestPFRLog(EventsSelectionRequest request);
        byte[] GetPFRPackage(System.Guid orgId, System.Guid packageId);
        SelectedEvents RequestPfrLetterLog(EventsSelectionRequest request);
        SendPackageFormat4Response SendPfrLetterPackage(System.Guid orgId, byte[] data);
        byte[] GetPfrLetterPackage(System.Guid id, System.Guid packageId);
        byte[] FindGPRCert(string thumbPrint);
        byte[] GetGPRPackage(string packageId);
        byte[] GetLetterPackage(string packageId);
        SendPackageFormat4Response SendLetterPackage(byte[] packageContent);
        WarrantInfo GetWarrantInfo(byte[] reportDescription, string certThubmprint);
        /// <summary>
        /// Returns the server's clock rather than the local one.
        /// </summary>
        System.DateTime GetUtcNow();
        [NotNull]
        ServerInfo GetServerInfo();
        [NotNull]
        System.Uri Uri { get; }
        [NotNull]
        IWebServiceInvoker Invoker { get; set; }
    }
}
