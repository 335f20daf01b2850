/*
 * Runs an action keyed by action type and entity id through a shared cached retriever, so a repeat
 * call with the same pair is meant to hit the cache instead of running the action again.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [InstanceIsThreadSafe]
    public class OncePerRuntimeActionExecuter : IOncePerRuntimeActionExecuter
    {
        public void Execute(OncePerRuntimeAction actionType, Guid entityId, Action action)
        {
            // For example, type X with id g gives the key "X:g". The same entity under another
            // action type gets its own key.
            var key = string.Format("{0}:{1}", actionType, entityId);
            // The action serves as the value factory, and the stored value is null.
            onceAccountProcessor.Get(key, () => { action(); return null; });
        }

        [NotNull]
        private readonly ICachedDataRetriever<string, object> onceAccountProcessor = new CachedDataRetriever<string, object>(() => false);
    }
}
