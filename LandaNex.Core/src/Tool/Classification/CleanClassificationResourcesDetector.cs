/*
 * Decides whether local classification resources need cleaning by comparing the core version
 * recorded after the last cleaning with the running core version, and records that version once
 * cleaning succeeds. Both steps use one component-version entry through a newly created SQL
 * service. After SaveCleanedSuccessfuly stores the current version, NeedCleaning returns false
 * until the major, minor or build number changes.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.DatabaseService;
using TelnoVik.GARLENOR.LandaNex.Updater;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class CleanClassificationResourcesDetector : ICleanClassificationResourcesDetector
    {
        public CleanClassificationResourcesDetector(IDbServiceFactory dbServiceFactory)
        {
            this.dbServiceFactory = dbServiceFactory;
        }

        public bool NeedCleaning()
        {
            try
            {
                var versionsHelper = new ComponentVersionsHelper(dbServiceFactory.CreateSqlService());
                var lastVersion = versionsHelper.FindValue(componentName);
                // No recorded version means cleaning was never saved, so cleaning is needed.
                if(lastVersion == null)
                    return true;
                var lastCleanVersion = new System.Version(lastVersion);
                var currentVersion = LandaNexCore.CoreVersion;
                return lastCleanVersion.Major != currentVersion.Major ||
                       lastCleanVersion.Minor != currentVersion.Minor ||
                       lastCleanVersion.Build != currentVersion.Build;
            }
            catch(System.Exception e)
            {
                // Any failure, including a stored version that System.Version cannot parse, is
                // logged and treated as needing cleaning.
                log.Error("Ошибка при проверке, обновился ли Лайт", e);
                return true;
            }
        }

        public void SaveCleanedSuccessfuly()
        {
            var versionsHelper = new ComponentVersionsHelper(dbServiceFactory.CreateSqlService());
            // Stores the full version string, revision included, which NeedCleaning later parses
            // back.
            versionsHelper.SetValue(componentName, LandaNexCore.CoreVersion.ToString());
        }

        private readonly IDbServiceFactory dbServiceFactory;
        private readonly ILog log = LogManager.GetLogger("Classification");
        private const string componentName = "LastClassificationLocalCleanVersion";
    }
}
