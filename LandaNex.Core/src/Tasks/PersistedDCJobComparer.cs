/*
 * Orders persisted DC jobs by CreateTime, earliest first. Both arguments are dereferenced, so a
 * null job throws NullReferenceException.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class PersistedDCJobComparer : IComparer<PersistedDCJob>
    {
        int IComparer<PersistedDCJob>.Compare(PersistedDCJob x, PersistedDCJob y)
        {
            var xpwt = x;
            var ypwt = y;
            return xpwt.CreateTime.CompareTo(ypwt.CreateTime);
        }
    }
}
