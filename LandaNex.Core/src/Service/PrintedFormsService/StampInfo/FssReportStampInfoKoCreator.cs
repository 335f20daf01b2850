/*
 * Builds operator stamp information for FSS document circulations without the shared base class.
 * Create checks that the circulation is an IFssDC of the FSS type and takes the sign time from the
 * latest receipt or error document. The protocol status comes from the circulation's own status,
 * not from that document. No certificate is set, and the stamp carries the FSS report id.
 */
using System;
using System.Linq;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class FssReportStampInfoKoCreator : IStampInfoKoCreator
    {
        public StampInfoKO Create(IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");
            // The cast check runs before the DCType check, so an object that is not an IFssDC
            // fails with the type-name message even if its DCType matches.
            var fssDC = dc as IFssDC;
            if(fssDC == null)
                throw new ArgumentException("Документооборот должен принадлежать типу 'IFssDC', но на деле принадлежит типу '" + dc.GetType().Name + "'", "dc");
            if(dc.DCType != DCType)
                throw new ArgumentException(string.Format("Тип ДО должен быть равен '{0}', но на деле оказался равен '{1}'", DCType, dc.DCType), "DCType");
            var result = FindLatestResultDocument(fssDC);
            // With no receipt or error document there is nothing to stamp, so null is returned
            // instead of a partial stamp.
            if(result == null)
                return null;
            // SpecifyKind only relabels CreateTime as UTC; the clock value itself is not shifted.
            var info = new StampInfoKO
            {
                ProtocolStatus = GetProtocolStatus(fssDC),
                SignDateTime = DateTime.SpecifyKind(result.CreateTime, DateTimeKind.Utc),
                FssReportId = fssDC.FssId,
            };
            return info;
        }

        public DCType DCType { get { return DCType.Fss; } }

        private ProtocolStatus GetProtocolStatus(IFssDC dc)
        {
            switch(dc.Status)
            {
            case FssDCStatus.DeliveryFailed:
            case FssDCStatus.ProcessingFailed:
                return ProtocolStatus.Negative;
            case FssDCStatus.Processed:
                return ProtocolStatus.Positive;
            // Every status other than the three listed maps to Unknown.
            default:
                return ProtocolStatus.Unknown;
            }
        }

        /// <summary>
        /// Sorting by CreateTime before LastOrDefault makes the newest matching document win;
        /// OrderBy is stable, so ties keep the collection's order.
        /// </summary>
        private IDocument FindLatestResultDocument(IFssDC dc)
        {
            return dc
                   .GetDocuments()
                   .OrderBy(document => document.CreateTime)
                   .LastOrDefault(document => resultDocumentTypes.Contains(document.GetType()));
        }

        private readonly Type[] resultDocumentTypes =
            {
                typeof(FssErrorDocument),
                typeof(FssErrorReceiptDocument),
                typeof(FssReceiptDocument),
            };
    }
}
