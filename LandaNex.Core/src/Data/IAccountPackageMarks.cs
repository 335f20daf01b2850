/*
 * Contract for last-package times keyed by a package info Type, with a check for an empty mark.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IAccountPackageMarks
  {
    bool IsPackageMarkEmpty([NotNull] Type packageInfoType);
    DateTime GetLastPackageTime([NotNull] Type packageInfoType);
    void SetLastPackageTime(Type packageInfoType, DateTime value);
  }
}
