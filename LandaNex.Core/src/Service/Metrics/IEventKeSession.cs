/*
 * Fourth builder step. The event can be sent as it is, or first tied to optional account ids, or
 * to an account with its head organization, where the account may be null.
 */
using System;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    public interface IEventKeSession : IEventInfoSender
    {        
        IEventInfoSender ForAccount(Guid? portalUserId, Guid? abonentId, Guid? userId, Guid? orgId);
        IEventInfoSender ForAccountWithHeadOrg([CanBeNull] IAccount account);
    }
}
