/*
 * Declares returning licence information, annotated never null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    public interface ILicenceInfoProvider
    {
        [NotNull]
        ILicenceInfo GetLicenceInfo();
    }
}
