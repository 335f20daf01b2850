/*
 * A named, mutable string value attached to one IDC.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IDCMetaInfo
  {
    Guid Id { get; }

    IDC DC { get; }

    string Name { get; set; }

    string Value { get; set; }
  }
}
