/*
 * Gives the non-null automatic processing settings under the Fns and Ion properties.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing
{
    public interface IAutoCoreSettingsProvider
    {
        [NotNull]
        IAutoCoreSettings Fns { get; }

        [NotNull]
        IAutoCoreSettings Ion { get; }
    }
}
