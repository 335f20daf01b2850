using Reporting.Api.Models.Info.Event;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics.Fns705;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    /// <summary>
    /// Second step of the event builder: a category, with optional action (None), label and view.
    /// </summary>
    public interface IEventInfoPath
    {
        [NotNull]
        IEventInfoVariables WithEventPath(
            MetricsConstant.Event.Category category,
            MetricsConstant.Event.Action action = MetricsConstant.Event.Action.None,
            MetricsConstant.Event.Label? label = null,
            MetricsConstant.Event.View? view = null);
    }
}
