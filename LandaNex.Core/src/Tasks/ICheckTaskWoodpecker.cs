using System;

using KE.API.ExternDocflowServiceV2.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// "Стучит" дятлом, чтобы получить таск на проверку отчета
    /// </summary>
    public interface ICheckTaskWoodpecker
    {
        /// <summary>
        /// Keeps calling the given delegate until a check task is obtained.
        /// </summary>
        CheckTask Get(Func<CheckTask> requestCheckTask);
    }
}
