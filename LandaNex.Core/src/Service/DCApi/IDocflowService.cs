/*
 * Declares fetching one Transaction transport object for an account, addressed by organization id,
 * DCType, dcId and transaction id; the result is annotated never null.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DCApi
{
    public interface IDocflowService
    {
        [NotNull]
        Transaction GetTransaction([NotNull] IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId);
    }
}
