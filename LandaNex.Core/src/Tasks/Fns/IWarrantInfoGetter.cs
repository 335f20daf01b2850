/*
 * Yields warrant info for a DC, taken from the DC or its organization. Unlike the local searcher,
 * its result is annotated never to be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public interface IWarrantInfoGetter
    {
        [NotNull]
        WarrantInfoData GetFromDCOrOrganization([NotNull] IFns534DC dc);
    }
}
