/*
 * Works out a PFR report DC status in one of two ways. The first uses the warning and error counts
 * summed over a check protocol collection. The second uses the affirmative flag of the most
 * recently sent protocol document.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckPfrDC;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR
{
    ///<summary>Определение статуса документооборота ПФР.</summary>
    public class PfrDCStatusResolver : IPfrDCStatusResolver
    {
        public PFRReportDCStatus GetStatus(CheckProtocolCollection protocolCollection)
        {
            if(protocolCollection == null)
                throw new ArgumentNullException(nameof(protocolCollection));

            var numberOfWarnings = 0;
            var numberOfErrors = 0;

            // Counts are summed over all protocols, and errors outrank warnings. For example, 3
            // warnings and 1 error gives CheckedErrors, 3 warnings and 0 errors gives
            // CheckedWarnings, and an empty collection gives CheckedOK.
            foreach(var protocol in protocolCollection.Protocols)
            {
                numberOfWarnings += protocol.WarningCount;
                numberOfErrors += protocol.ErrorsCount;
            }

            if(numberOfErrors > 0)
                return PFRReportDCStatus.CheckedErrors;

            if(numberOfWarnings > 0)
                return PFRReportDCStatus.CheckedWarnings;

            return PFRReportDCStatus.CheckedOK;
        }

        /// <summary>При расчете статуса по протоколам выбирается последний отправленный протокол.</summary>
        public PFRReportDCStatus GetStatus(List<IPFRReportProtocolDocument> protocolDocuments)
        {
            if(protocolDocuments == null)
                throw new ArgumentNullException(nameof(protocolDocuments));

            // An empty list is rejected with ArgumentException instead of producing a default
            // status.
            if(protocolDocuments.Count == 0)
                throw new ArgumentException(string.Format("Не найдено документов типа '{0}'", typeof(IPFRReportProtocolDocument)));

            // OrderByDescending is stable, so when several protocols share the latest
            // SendDateTime, the one earliest in the list is taken.
            var protocol = protocolDocuments.OrderByDescending(x => x.SendDateTime).FirstOrDefault();
            if(protocol == null)
                throw new ApplicationException("Не удалось вычислить статус документооборота по протоколу");

            if(!protocol.IsAffirmative)
                return PFRReportDCStatus.ProtocolNotPositive;

            return PFRReportDCStatus.ProtocolPositive;
        }
    }
}
