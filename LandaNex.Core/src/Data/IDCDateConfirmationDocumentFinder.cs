/*
 * Contract locating a date confirmation document in an IDC, or returning null.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IDCDateConfirmationDocumentFinder
  {
    [CanBeNull]
    IDocument Find([NotNull] IDC dc);
  }
}
