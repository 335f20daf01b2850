/*
 * An ITransactionSelector over Guid keys that adds no members of its own.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public interface IBadTransactionSelector : ITransactionSelector<Guid>
    {
    }
}
