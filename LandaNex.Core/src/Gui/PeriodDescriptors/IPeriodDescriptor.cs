/*
 * GetDescription returns a string describing one LandaNexDatePeriod.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui.PeriodDescriptors
{
    public interface IPeriodDescriptor
    {
        string GetDescription(LandaNexDatePeriod period);
    }
}
