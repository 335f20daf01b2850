/*
 * A print task's state, which the print service's serializer reads and writes by name.
 */
namespace KE.API.FSprinterV3.TransportObjects
{
    public enum PrintStatus
    {
        Executing,
        Completed,
        Failed,
        NotFound
    }
}
