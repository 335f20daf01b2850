/*
 * Maps each of the four letter UI statuses to a fixed lower-camel string by reference identity,
 * and throws ArgumentOutOfRangeException for any other status.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter
{
    internal class LetterDCStatusConverter : IDCStatusConverter
    {
        [NotNull]
        public string ConvertForIntegration([NotNull]DCUIStatus dCUIStatus)
        {
            // ReferenceEquals matches only the exact status instances from LetterDCStatuses; an
            // equal but distinct object falls through to the exception.
            if (ReferenceEquals(dCUIStatus, LetterDCStatuses.Incoming))
                return "incoming";
            if (ReferenceEquals(dCUIStatus, LetterDCStatuses.NotSended))
                return "notSended";
            if (ReferenceEquals(dCUIStatus, LetterDCStatuses.Sended))
                return "sended";
            if (ReferenceEquals(dCUIStatus, LetterDCStatuses.NewsLetter))
                return "newsLetter";
            throw new ArgumentOutOfRangeException("DCUIStatus");
        }
    }
}
