/*
 * Reads the local machine name and returns null both when the name is blank or whitespace and when
 * reading it throws, so callers check for a single failure value.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine
{
    public class MachineNameProvider : IMachineNameProvider
    {
        public string Name
        {
            get
            {
                try
                {
                    var name = Environment.MachineName;
                    return string.IsNullOrWhiteSpace(name) ? null : name;
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
