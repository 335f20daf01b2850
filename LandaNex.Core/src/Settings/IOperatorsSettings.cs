/*
 * Holds the list of operators, the current one, and a flag limiting shown DCs to the current
 * operator.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public interface IOperatorsSettings
    {
        string CurrentOperator { get; set; }
        List<string> Operators { get; set; }
        bool ShowDCsOnlyFromCurrentOperator { get; set; }
    }
}
