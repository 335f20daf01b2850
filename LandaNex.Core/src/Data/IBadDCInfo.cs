/*
 * Contract holding, for one IDC identified by DocumentCirculationId, the account, an optional
 * organization id, a criticality flag, its IBadTransactionInfo entries and a PackageInfoTypeMark
 * annotated never null.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IBadDCInfo
  {
    Guid Id { get; }

    Guid? OrgId { get; }

    Guid DocumentCirculationId { get; }

    bool IsCritical { get; }

    IAccount Account { get; }

    IList<IBadTransactionInfo> BadTransactionInfos { get; }

    string Gfvs { get; }

    DateTime LastChangeDateTimeUTC { get; set; }

    [NotNull]
    PackageInfoTypeMark PackageInfoTypeMark { get; }
  }
}
