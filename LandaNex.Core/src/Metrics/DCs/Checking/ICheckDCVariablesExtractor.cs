/*
 * Builds the variable maps sent with DC check metrics, keyed by name: start and finish variables
 * from a DC and its CheckTask, and variables for one CheckProtocol, taken with its index within
 * the task. All three return non-null dictionaries.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;

using Reporting.Api.Models.Info.Event;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking
{
    public interface ICheckDCVariablesExtractor
    {
        [NotNull]
        IDictionary<string, VariableValue> GetStartVariables([NotNull] IDC dc, [NotNull] CheckTask checkTask);

        [NotNull]
        IDictionary<string, VariableValue> GetFinishVariables([NotNull] IDC dc, [NotNull] CheckTask checkTask);

        [NotNull]
        IDictionary<string, VariableValue> GetProtocolVariables([NotNull] CheckTask checkTask, [NotNull] CheckProtocol checkProtocol, int protocolIndex);
    }
}
