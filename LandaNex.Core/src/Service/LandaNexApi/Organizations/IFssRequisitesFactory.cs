/*
 * Declares building FssRequisites from an optional registration number and an optional
 * certificate; either may be null, yet the result is annotated non-null.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations
{
    public interface IFssRequisitesFactory
    {
        [NotNull]
        FssRequisites Create([CanBeNull] string registrationNumber, [CanBeNull] Certificate certificate);
    }
}
