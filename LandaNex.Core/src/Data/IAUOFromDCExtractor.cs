/*
 * Contract returning an AUO for an IDC, optionally for a given organization.
 */
using KE.API;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
  public interface IAUOFromDCExtractor
  {
    AUO GetAuo(IDC dc);
    AUO GetAuo(IDC dc, IOrganization organization);
  }
}
