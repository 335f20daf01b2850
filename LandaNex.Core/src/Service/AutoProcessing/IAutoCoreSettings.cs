/*
 * Settings for one automatic processing mode: an enabled check against licence info, a Disable
 * call, and inbox directory and exchange settings.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public interface IAutoCoreSettings
    {
        bool IsEnabled([NotNull] ILicenceInfo licenceInfo);
        void Disable();
        DirectorySettings Inbox { get; }
        ExchangeSettings Exchange { get; }
    }
}
