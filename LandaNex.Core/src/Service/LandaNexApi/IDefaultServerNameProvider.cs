/*
 * Declares returning the default server name as a non-null string.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi
{
    public interface IDefaultServerNameProvider
    {
        [NotNull]
        string Get();
    }
}
