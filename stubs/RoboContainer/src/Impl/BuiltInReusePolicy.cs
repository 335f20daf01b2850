// Part of the RoboContainer stand-in: the IReusePolicy behind each ReusePolicy value.
using RoboContainer.Core;

namespace RoboContainer.Impl
{
    internal class BuiltInReusePolicy : IReusePolicy
    {
        private BuiltInReusePolicy(ReusePolicy kind)
        {
            Kind = kind;
        }

        public static IReusePolicy For(ReusePolicy kind)
        {
            return kind == ReusePolicy.Always ? always : kind == ReusePolicy.Never ? never : singletonForContainer;
        }

        public ReusePolicy Kind { get; }

        public IReuseSlot CreateSlot()
        {
            return Kind == ReusePolicy.Never ? (IReuseSlot)new TransientSlot() : new SingleValueSlot();
        }

        public bool Overridable { get { return true; } }

        private static readonly IReusePolicy always = new BuiltInReusePolicy(ReusePolicy.Always);
        private static readonly IReusePolicy never = new BuiltInReusePolicy(ReusePolicy.Never);
        private static readonly IReusePolicy singletonForContainer = new BuiltInReusePolicy(ReusePolicy.SingletonForContainer);
    }
}
