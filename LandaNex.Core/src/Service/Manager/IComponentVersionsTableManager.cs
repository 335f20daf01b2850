/*
 * Declares reading and writing named string values; a stored value may be null, and a lookup may
 * return null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IComponentVersionsTableManager
    {
        [CanBeNull]
        string FindValue([NotNull] string name);

        void SetValue([NotNull] string name, [CanBeNull] string value);
    }
}
