/*
 * Saves data under a Guid, reports its full and relative paths through out parameters, and enlists
 * in System.Transactions.
 */
using System;
using System.Transactions;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public interface IBigDataFileSaver : IEnlistmentNotification
    {
        void Save(Guid id, IData data, out string fullPath, out string relativePath);
    }
}
