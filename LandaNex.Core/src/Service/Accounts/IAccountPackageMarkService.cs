/*
 * Reads and writes, per account and DC type, the date and time of the last package, and tells
 * whether that mark is still empty.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public interface IAccountPackageMarkService
    {
        bool IsPackageMarkEmpty([NotNull] IAccount account, DCType dcType);

        DateTime GetLastPackageDateTime([NotNull] IAccount account, DCType dcType);

        void SetLastPackageDateTime([NotNull] IAccount account, DCType dcType, DateTime value);
    }
}
