/*
 * Builds and sends one analytics event. EventInfoSenderBuilder is a fluent chain that records a
 * topic, then an event path, then variables, and turns them into an EventInfo wrapped in an
 * EventInfoSender. The sender can then stamp account identifiers onto that EventInfo before Send
 * passes it to the IReportingClient. Each step mutates shared state (the builder's fields, then
 * the sender's EventInfo), so calls must follow the chain's order.
 */
using System;
using System.Collections.Generic;
using Reporting.Api.Models.Info;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    /// <summary>
    /// Lets callers attach account identifiers before sending. Either method returns the plain
    /// IEventInfoSender, so account data can be set at most once per chain.
    /// </summary>
    public interface IEventKeSession : IEventInfoSender
    {
        /// <summary>
        /// Nullable ids are allowed. A missing portal user id becomes Guid.Empty, and a session
        /// block is produced only if at least one of the other three ids is present.
        /// </summary>
        IEventInfoSender ForAccount(Guid? portalUserId, Guid? abonentId, Guid? userId, Guid? orgId);
        /// <summary>
        /// A null account, or an account without a head organization, leaves the matching ids null;
        /// the null handling of ForAccount then applies.
        /// </summary>
        IEventInfoSender ForAccountWithHeadOrg([CanBeNull] IAccount account);
    }

    /// <summary>
    /// Holds one EventInfo and mutates it in place. Calling ForAccount again overwrites the account
    /// fields set earlier.
    /// </summary>
    public class EventInfoSender : IEventKeSession, IEventInfoSender
    {
        public EventInfoSender([NotNull] IReportingClient reportingClient, [NotNull] EventInfo eventInfo)
        {
            this.reportingClient = reportingClient ?? throw new ArgumentNullException(nameof(reportingClient));
            this.eventInfo = eventInfo ?? throw new ArgumentNullException(nameof(eventInfo));
        }

        public IEventInfoSender ForAccount(Guid? portalUserId, Guid? abonentId, Guid? userId, Guid? orgId)
        {
            eventInfo.PortalUserId = portalUserId ?? Guid.Empty;
            // The coalesced Guid? matches "is Guid" only when some id has a value. For example,
            // with abonentId and orgId null and userId = U, this gives AbonId = Empty, UserId = U,
            // OrgId = Empty. With all three null, KeSession is null.
            eventInfo.KeSession = (abonentId ?? userId ?? orgId) is Guid ?
                new KESessionInfo
                {
                    AbonId = abonentId ?? Guid.Empty,
                    UserId = userId ?? Guid.Empty,
                    OrgId = orgId ?? Guid.Empty,
                }
                : null;
            // Returns the same instance, so the chain keeps working on this EventInfo.
            return this;
        }

        public IEventInfoSender ForAccountWithHeadOrg(IAccount account)
        {
            return ForAccount(
                account?.PortalUserId, 
                account?.AbonentId,
                account?.UserId, 
                account?.FindHeadOrganization()?.OrganizationId);
        }

        /// <summary>
        /// Delegates to TrySendEvent. With ReportingClient, failures are logged rather than thrown
        /// to the caller.
        /// </summary>
        public void Send()
        {
            reportingClient.TrySendEvent(eventInfo);
        }

        [NotNull]
        private readonly IReportingClient reportingClient;
        [NotNull]
        private readonly EventInfo eventInfo;
    }

    /// <summary>
    /// One object implements all three step interfaces. Each step stores into a field and returns
    /// this narrowed to the next interface, which forces the topic → path → variables order.
    /// </summary>
    public class EventInfoSenderBuilder : IEventInfoTopic, IEventInfoPath, IEventInfoVariables
    {
        private string topicKey;
        private EventPath eventPath;
        [NotNull] private readonly IReportingClient reportingClient;

        public EventInfoSenderBuilder([NotNull] IReportingClient reportingClient)
        {
            this.reportingClient = reportingClient ?? throw new ArgumentNullException(nameof(reportingClient));
        }

        /// <summary>
        /// The enum member's name becomes the topic string.
        /// </summary>
        public IEventInfoPath WithTopicKey(MetricsConstant.Topic topicKey)
        {
            this.topicKey = topicKey.ToString();
            return this;
        }

        /// <summary>
        /// Action defaults to None, so Action is always a non-null string. Label and View stay null
        /// unless supplied.
        /// </summary>
        public IEventInfoVariables WithEventPath(
            MetricsConstant.Event.Category category,
            MetricsConstant.Event.Action action = MetricsConstant.Event.Action.None,
            MetricsConstant.Event.Label? label = null,
            MetricsConstant.Event.View? view = null)
        {
            eventPath = new EventPath
            {
                Category = category.ToString(),
                Action = action.ToString(),
                Label = label?.ToString(),
                View = view?.ToString(),
            };
            return this;
        }

        /// <summary>
        /// Snapshots the current topicKey and eventPath into a new EventInfo. Reusing the builder
        /// afterwards does not change an already created sender.
        /// </summary>
        public IEventKeSession WithVariables(IDictionary<string, VariableValue> variables)
        {
            return new EventInfoSender(reportingClient, new EventInfo(topicKey, eventPath, variables));
        }
    }
}
