/*
 * Root contract for every service here, giving each one a non-null name.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Services
{
    [ComVisible(false)]
    public interface IService
    {
        [NotNull]
        string ServiceName { get; }
    }
}
