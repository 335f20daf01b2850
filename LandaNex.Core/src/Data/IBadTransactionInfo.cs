/*
 * Contract for one transaction attempt on a package: the package id and time, the transaction
 * name, exception details with an optional type, and the attempt time. AddParam appends
 * parameters, and FindParameterValues looks up values by parameter name.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IBadTransactionInfo
  {
    Guid PackageId { get; }

    DateTime PackageDateTime { get; }

    string TransactionName { get; }

    string ExceptionData { get; }

    string ExceptionMessage { get; }

    [CanBeNull]
    string ExceptionType { get; }

    DateTime AttemptTime { get; }

    bool HasPairTransaction { get; }

    PackageInfo PackageInfo { get; }

    BadDCInfo BadDcInfo { get; }

    string GetTransactionUserName();

    void AddParam(BadTransactionParam param);

    IList<string> FindParameterValues(string parameter);

    IList<BadTransactionParam> Parameters { get; set; }
  }
}
