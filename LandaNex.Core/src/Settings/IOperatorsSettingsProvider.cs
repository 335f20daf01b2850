/*
 * Settings provider typed to OperatorsSettings, with no added members.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public interface IOperatorsSettingsProvider : ISettingsProvider<OperatorsSettings>
    {
    }
}
