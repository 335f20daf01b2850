// Part of the RoboContainer stand-in: the slot of the reusing policies.
using RoboContainer.Core;

namespace RoboContainer.Impl
{
    internal class SingleValueSlot : IReuseSlot
    {
        public object Value { get; set; }
    }
}
