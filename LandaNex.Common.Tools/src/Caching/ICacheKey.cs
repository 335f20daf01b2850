/*
 * Cache key contract; MemoryCache builds each stored entry name from the non-null Value.
 */
namespace LandaNex.Common.Tools.Caching
{
    using JetBrains.Annotations;

    public interface ICacheKey
    {
        [NotNull]
        string Value { get; }
    }
}
