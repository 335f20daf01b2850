/*
 * Turns a DC into a text flag for metrics. For a DC that implements the FNS 534 interface, it asks
 * the injected getter for warrant info and returns that info's flag as a string. For any other DC
 * it returns the fixed text "None".
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;

using Reporting.Api.Models.Info.Event;
namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs
{
    public class NeedWarrantFlagVariableGetter : INeedWarrantFlagVariableGetter
    {
        public NeedWarrantFlagVariableGetter([NotNull] IWarrantLocalInfoGetter warrantLocalInfoGetter)
        {
            this.warrantLocalInfoGetter = warrantLocalInfoGetter ?? throw new ArgumentNullException(nameof(warrantLocalInfoGetter));
        }

        public string GetFor(Core.Data.IDC dc)
        {
            // Unlike the variables collector, this getter treats a null DC as an error.
            if (dc == null) throw new ArgumentNullException(nameof(dc));
            if (dc is IFns534DC fns534DC) return warrantLocalInfoGetter.Get(fns534DC).Flag.ToString();
            return "None";
        }

        private readonly IWarrantLocalInfoGetter warrantLocalInfoGetter;
    }
}
