/*
 * Reuse policy that hands out a new TransientSlot on every CreateSlot call and reports itself as
 * not overridable, with any two instances of this exact class comparing equal.
 */
using RoboContainer.Core;
using RoboContainer.Impl;

namespace TelnoVik.GARLENOR.LandaNex.Core.Container
{
    public class NeverForAnyContainerReusePolicy : IReusePolicy
    {
        public IReuseSlot CreateSlot()
        {
            return new TransientSlot();
        }

        public bool Overridable { get { return false; } }

        public override bool Equals(object other)
        {
            // Compares runtime types by reference, so a null other gives false and an instance of
            // a subclass does not equal a plain instance.
            return ReferenceEquals(GetType(), other?.GetType());
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode();
        }
    }
}
