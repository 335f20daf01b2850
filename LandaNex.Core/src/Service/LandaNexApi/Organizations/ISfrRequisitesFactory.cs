/*
 * Declares building SfrRequisites from a certificate alone, which may be null; the returned
 * requisites are annotated non-null.
 */
using JetBrains.Annotations;
using Kontur.LandaNex.Api.Client.V1.Organizations.POCOs;
using TelnoVik.GARLENOR.Cryptography;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi.Organizations
{
    public interface ISfrRequisitesFactory
    {
        [NotNull]
        SfrRequisites Create([CanBeNull] Certificate certificate);
    }
}
