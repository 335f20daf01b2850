/*
 * Loads and stores OperatorsSettings through the shared settings provider base, using the
 * operators settings file path taken from the configuration location. GetDefault supplies a fresh
 * instance with an empty operator list. Correct makes sure the current operator also appears in
 * the operator list.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class OperatorsSettingsProvider : TelnoVik.GARLENOR.LandaNex.Tools.SettingsProvider<OperatorsSettings>, IOperatorsSettingsProvider
    {
        public OperatorsSettingsProvider(IApplicationConfigurationLocation configurationLocation)
            : base(configurationLocation.OperatorsSettingFile.GetPath(), false)
        {
        }

        protected override OperatorsSettings GetDefault()
        {
            return new OperatorsSettings();
        }

        protected override void Correct(OperatorsSettings settingsNew)
        {
            // For example, CurrentOperator "A" with Operators ["B"] becomes ["B", "A"]. An empty
            // CurrentOperator leaves the list unchanged, and an existing entry is not added twice.
            if (!string.IsNullOrEmpty(settingsNew.CurrentOperator) && !settingsNew.Operators.Contains(settingsNew.CurrentOperator))
            {
                settingsNew.Operators.Add(settingsNew.CurrentOperator);
            }
        }
    }
}
