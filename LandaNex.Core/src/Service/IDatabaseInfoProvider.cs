/*
 * Returns a DatabaseInfo value describing the database.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IDatabaseInfoProvider
    {
        DatabaseInfo Get();
    }
}
