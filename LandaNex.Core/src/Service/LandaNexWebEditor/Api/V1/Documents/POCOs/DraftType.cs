/*
 * Enumerates the two draft kinds the web editor takes, Fns and Stat.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs
{
    public enum DraftType
    {
        Fns,
        Stat
    }
}
