/*
 * Third builder step: optionally attach named variable values, then move on to the session step.
 */
using System.Collections.Generic;
using Reporting.Api.Models.Info.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    public interface IEventInfoVariables
    {
        [NotNull]
        IEventKeSession WithVariables([CanBeNull] IDictionary<string, VariableValue> variables = null);
    }
}
