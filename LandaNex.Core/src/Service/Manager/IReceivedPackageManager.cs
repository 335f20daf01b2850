/*
 * Declares recording a received package id against its DC and reading back all recorded ids as a
 * set.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IReceivedPackageManager
    {
        void Add(System.Guid id, [NotNull] IDC dc);

        HashSet<System.Guid> FindAll();
    }
}
