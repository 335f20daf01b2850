/*
 * A DC counts as low priority only when it has a SendTime more than three months before local
 * DateTime.Now. A DC that was never sent is never low priority.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintedFormTaskPriorityDetector : IPrintedFormTaskPriorityDetector
    {
        public bool IsLowPriority(IDC dc)
        {
            if (dc.SendTime.HasValue)
                return dc.SendTime.Value.AddMonths(3) < DateTime.Now;
            return false;
        }
    }
}
