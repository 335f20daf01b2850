/*
 * Options sent with a print request: result content lifetime, task priority and result format.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs
{
    public class PrintOptionsDTO
    {
        public TimeSpan PrintResultContentTtl { get; set; }

        public PrintTaskPriority PrintTaskPriority { get; set; }

        public PrintResultType PrintResultType { get; set; }
    }
}
