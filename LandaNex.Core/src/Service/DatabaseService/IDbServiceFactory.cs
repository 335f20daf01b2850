/*
 * Declares creating an IDbService for SQL, either with no arguments or from a given DbSetting;
 * both overloads are annotated to return non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService
{
    public interface IDbServiceFactory
    {
        [NotNull]
        IDbService CreateSqlService();
        [NotNull]
        IDbService CreateSqlService([NotNull] Tools.DBSettings.DbSetting dbSetting);
    }
}
