/*
 * Formats a nullable DateTime as an ISO string; ConvertToIsoString is declared non-null, while
 * ConvertToIsoStringOrDefault may return null.
 */
using System;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Sfr
{
    public interface ISfrDescriptionDateTimeConverter
    {
        [NotNull]
        string ConvertToIsoString([CanBeNull] DateTime? dateTime);

        [CanBeNull]
        string ConvertToIsoStringOrDefault([CanBeNull] DateTime? dateTime);
    }
}
