// Stand-in for RoboContainer's RoboContainer.Impl.TransientSlot: a slot that keeps nothing, so nothing is reused.
using RoboContainer.Core;

namespace RoboContainer.Impl
{
    public class TransientSlot : IReuseSlot
    {
        public object Value { get { return null; } set { } }
    }
}
