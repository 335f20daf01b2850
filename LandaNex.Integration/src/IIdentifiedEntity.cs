/*
 * Declares a managed-only contract, hidden from COM, for entities that carry a non-null string Id.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [ComVisible(false)]
    public interface IIdentifiedEntity
    {
        [NotNull]
        string Id { get; }
    }
}
