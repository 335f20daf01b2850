/*
 * Turns an internal letter status into one of the shared UI status objects from LetterDCStatuses
 * through a fixed table.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public static class LetterDCStatusConverter
    {
        public static LetterDCUIStatus GetDCStatus(LetterDCStatus status)
        {
            LetterDCUIStatus uiStatus;
            // The object returned is the shared static instance, and its Status is set to the
            // requested value on each call before it is returned. A status missing from the table
            // throws ApplicationException.
            if(dictionary.TryGetValue(status, out uiStatus))
            {
                uiStatus.Status = status;
                return uiStatus;
            }
            throw new ApplicationException(string.Format("Неизвестный статус документооборота: {0}.", status));
        }

        private static readonly IDictionary<LetterDCStatus, LetterDCUIStatus> dictionary = new Dictionary<LetterDCStatus, LetterDCUIStatus>
            {
                {LetterDCStatus.Incoming, LetterDCStatuses.Incoming},
                {LetterDCStatus.NotSended, LetterDCStatuses.NotSended},
                {LetterDCStatus.Sended, LetterDCStatuses.Sended},
                {LetterDCStatus.NewsLetter, LetterDCStatuses.NewsLetter},
            };
    }
}
