/*
 * Offers the same two operations as ICheckTasksFacade, but returns the transport CheckTask type
 * instead of the core model.
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public interface ICheckTasksFacadeAdapter
    {
        [NotNull] CheckTask CreateFor([NotNull] IDC dc);
        [NotNull] CheckTask GetFor([NotNull] IDC dc, Guid checkTaskId);
    }
}
