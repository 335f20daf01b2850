/*
 * Contract saving meta info by IDC, name and value or as an object, and removing it by name.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IDCMetaInfosManager
  {
    IDCMetaInfo Save([NotNull] IDC dc, [NotNull] string metaName, string value);
    IDCMetaInfo Save(IDCMetaInfo metaInfo);

    void Remove([NotNull] IDC dc, [NotNull] string metaName);
  }
}
