/*
 * Declares building PfrRequisites from an optional upfrCode, optional registration numbers and an
 * optional certificate, with a non-null result even when all three are null.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations
{
    public interface IPfrRequisitesFactory
    {
        [NotNull]
        PfrRequisites Create([CanBeNull] string upfrCode, [CanBeNull] string[] regNumbers, [CanBeNull] Certificate certificate);
    }
}
