/*
 * Immutable base for per-circulation descriptors, keyed by Id, with a flag telling whether the
 * send time was null. The one-argument constructor sets that flag to false.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public abstract class DCDescriptor
    {
        protected DCDescriptor(Guid id) : this(id, false)
        {
        }

        protected DCDescriptor(Guid id, bool sendTimeIsNull)
        {
            Id = id;
            SendTimeIsNull = sendTimeIsNull;
        }

        public Guid Id { get; private set; }
        public bool SendTimeIsNull { get; private set; }
    }
}
