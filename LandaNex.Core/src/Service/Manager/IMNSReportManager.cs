/*
 * Extends the report manager for MNSReportDC. It attaches a confirmation, protocol and
 * notification built from document proxies, and assigns a filename and cryptography type.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IMNSReportManager : IFnsReportManager<MNSReportDC>
    {
        void AssignFileName([NotNull] MNSReportDC dc, string fileName);
        /// <summary>
        /// Takes two times, sendTime and packageDateTime, whereas the other Add methods take a
        /// single creation time.
        /// </summary>
        Confirmation AddConfirmation([NotNull] MNSReportDC dc, [NotNull] IDocumentProxy documentProxy, System.DateTime sendTime, System.DateTime packageDateTime);
        Protocol AddProtocol([NotNull] MNSReportDC dc, [NotNull] IDocumentProxy documentProxy, System.DateTime createTime);
        FnsGprNotification AddNotification([NotNull] MNSReportDC dc, [NotNull] IDocumentProxy documentProxy, System.DateTime createTime);
        void AssignCryptographyType([NotNull] MNSReportDC dc, CryptographyType cryptographyType);
    }
}
