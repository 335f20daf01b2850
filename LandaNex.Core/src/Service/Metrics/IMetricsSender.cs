/*
 * Entry point of the event builder chain. Event starts at the topic step and is declared never
 * null.
 */
using System.Net.Http;
using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    public interface IMetricsSender
    {
        [NotNull]
        IEventInfoTopic Event { get; }
    }
}
