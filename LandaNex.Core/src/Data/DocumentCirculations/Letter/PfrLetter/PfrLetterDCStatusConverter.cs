/*
 * Maps the status of this kind of letter circulation to the shared letter UI status objects. New
 * shows as NotSended and Incoming as Incoming, while Outgoing and Delivered both show as Sended,
 * so the UI cannot tell those two apart. Any unmapped value throws ApplicationException. Unlike
 * LetterDCStatusConverter, it does not set Status on the returned object.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
    public static class PfrLetterDCStatusConverter
    {
        public static DCUIStatus GetDCStatus(PfrLetterDCStatus status)
        {
            DCUIStatus uiStatus;
            if(dictionary.TryGetValue(status, out uiStatus))
                return uiStatus;
            throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
        }

        private static readonly IDictionary<PfrLetterDCStatus, DCUIStatus> dictionary = new Dictionary<PfrLetterDCStatus, DCUIStatus>
            {
                {PfrLetterDCStatus.New, LetterDCStatuses.NotSended},
                {PfrLetterDCStatus.Incoming, LetterDCStatuses.Incoming},
                {PfrLetterDCStatus.Outgoing, LetterDCStatuses.Sended},
                {PfrLetterDCStatus.Delivered, LetterDCStatuses.Sended},
            };
    }
}
