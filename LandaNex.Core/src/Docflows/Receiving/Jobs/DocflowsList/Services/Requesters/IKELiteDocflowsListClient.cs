/*
 * Fetches a LandaNexDocflowsList for an account and docflow type, paged by optional skip and take
 * values.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Requesters
{
    public interface IKELiteDocflowsListClient
    {
        [NotNull]
        LandaNexDocflowsList GetDocflowsList(
            [NotNull] IAccount account,
            [NotNull] string docflowType,
            DateTime? lastChangeDateTimeUTCFrom,
            DateTime? lastChangeDateTimeUTCTo,
            long? skip,
            int? take);

        /// <summary>
        /// Takes the range as nullable timestamp strings. A call with null literals for both bounds
        /// matches both overloads and will not compile without a cast.
        /// </summary>
        [NotNull]
        LandaNexDocflowsList GetDocflowsList(
            [NotNull] IAccount account,
            [NotNull] string docflowType,
            [CanBeNull] string timestampFrom,
            [CanBeNull] string timestampTo,
            long? skip,
            int? take);
    }
}
