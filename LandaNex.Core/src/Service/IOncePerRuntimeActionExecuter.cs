/*
 * Executes an action keyed by its kind and an entity id, and is marked InstanceIsThreadSafe; the
 * enum fixes UpdateAccount at 0 and ValidateAccount at 1.
 */
using System;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    [InstanceIsThreadSafe]
    public interface IOncePerRuntimeActionExecuter
    {
        void Execute(OncePerRuntimeAction actionType, Guid entityId, [NotNull] Action action);
    }

    public enum OncePerRuntimeAction
    {
        UpdateAccount = 0,
        ValidateAccount = 1,
    }
}
