using System;

using KE.API.FSprinterV3.TransportObjects;

namespace KE.API.FSPrinterV3
{
    /// <summary>
    /// The print service: starts a task that prints a form and tells how the task goes.
    /// </summary>
    public interface IFSPrinterClientV3
    {
        PrintTask CreateTask(PrintRequest request);

        PrintTask GetTask(Guid taskId);
    }
}
