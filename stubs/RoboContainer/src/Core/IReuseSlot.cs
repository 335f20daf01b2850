// Stand-in for RoboContainer's RoboContainer.Core.IReuseSlot: holds a reusable instance.
namespace RoboContainer.Core
{
    public interface IReuseSlot
    {
        /// <summary>Null while there is nothing to reuse.</summary>
        object Value { get; set; }
    }
}
