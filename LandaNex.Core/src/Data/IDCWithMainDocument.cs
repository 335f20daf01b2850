/*
 * IDC variant that also exposes a single MainDocument.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IDCWithMainDocument : IDC
  {
    IDocument MainDocument { get; }
  }
}
