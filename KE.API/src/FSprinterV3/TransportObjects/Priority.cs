/*
 * A print task's priority, which the print serializer sends by name.
 */
namespace KE.API.FSprinterV3.TransportObjects
{
    public enum Priority
    {
        NormalPriority,
        LowPriority
    }
}
