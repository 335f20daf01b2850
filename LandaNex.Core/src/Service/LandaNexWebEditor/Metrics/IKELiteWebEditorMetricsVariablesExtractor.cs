/*
 * Declares building metric variable dictionaries for an IDC: common variables that include an
 * event id, and extra variables for a link-click event, both as non-null maps from string keys to
 * VariableValue.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using Reporting.Api.Models.Info.Event;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Metrics
{
    public interface IKELiteWebEditorMetricsVariablesExtractor
    {
        [NotNull]
        IDictionary<string, VariableValue> ExtractCommonVariables(Guid eventId, [NotNull] IDC dc);

        [NotNull]
        IDictionary<string, VariableValue> ExtractClickOnTheLinkEventVariables([NotNull] IDC dc);
    }
}
