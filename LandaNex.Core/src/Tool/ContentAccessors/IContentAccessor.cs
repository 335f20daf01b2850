/*
 * Gets non-null content by an id and receives save and update notifications; TId is covariant and
 * TContent is invariant.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors
{
    public interface IContentAccessor<out TId, TContent> where TContent : class
    {
        [NotNull]
        TContent Get();

        void OnSaved([CanBeNull] TContent content);
        void OnUpdated();

        TId Id { get; }
    }
}
