/*
 * Removes the locally installed classification resources by building a
 * LocalClassificationResourcesManager from a locator rooted at the installation location and a
 * version parser, then calling Remove. The database connection is not used. Any exception from
 * Remove is logged as a warning and swallowed, so a failed removal does not stop the update.
 */
using System;
using System.Data;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.DbService;

namespace TelnoVik.GARLENOR.LandaNex.Updater.Updates.update_3_9_3
{
    internal class RemoveClassificationResourcesUpdate : DbUpdate
    {
        public RemoveClassificationResourcesUpdate(IDbService dbService)
            : base(dbService, new Version(3, 9, 1), new Version(3, 9, 3))
        {
        }

        protected override void DoDbExecute(IDbConnection dbConnection)
        {
            var classificationResourcesManager = CreateLocalClassificationResourcesManager();
            // The manager is created outside the try block, so an exception thrown while
            // constructing it is not caught here and does propagate.
            try
            {
                classificationResourcesManager.Remove();
            }
            catch(Exception e)
            {
                logger.Warn("Attempt to remove resources has failed.", e);
            }
        }

        private static ILocalClassificationResourcesManager CreateLocalClassificationResourcesManager()
        {
            return new LocalClassificationResourcesManager(
                new ClassificationResourcesLocator(ApplicationLocation.InstallationLocation),
                new ClassificationVersionParser());
        }
    }
}
