/*
 * A cache of reference-type content by id that carries the InstanceIsThreadSafe attribute; Get may
 * return null, while Put and Remove need non-null arguments.
 */
using JetBrains.Annotations;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors
{
    [InstanceIsThreadSafe]
    public interface IContentCache<TId, TContent> where TContent : class
    {
        [CanBeNull]
        TContent Get([NotNull] TId id);
        void Put([NotNull] TId id, [NotNull] TContent content);
        void Remove([NotNull] TId id);
    }
}
