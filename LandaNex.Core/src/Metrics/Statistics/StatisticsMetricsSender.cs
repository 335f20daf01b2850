/*
 * Runs each injected statistics sender in turn for one collection pass, giving them all the same
 * event id so their events can be matched up afterwards. The senders cover DC counts, the
 * database, application paths, the machine, users, core settings, background tasks, web editor
 * tasks, the licence and bad DCs. They are called in a fixed order inside a single try block, and
 * the licence sender is called only when the licence file exists in the installation location.
 * Exceptions from the senders are logged through the root logger and not rethrown.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics.Machine;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.Statistics
{
    public class StatisticsMetricsSender : IStatisticsMetricsSender
    {
        private readonly IDCsCountStatisticsMetricsSender dCsCountStatisticsMetricsSender;
        private readonly IDatabaseStatisticsMetricsSender databaseStatisticsMetricsSender;
        private readonly IApplicationStatisticsMetricsSender applicationStatisticsMetricsSender;
        private readonly IMachineStatisticsMetricsSender machineStatisticsMetricsSender;
        private readonly IUserStatisticsMetricsSender userStatisticsMetricsSender;
        private readonly ISettingsStatisticsMetricsSender settingsStatisticsMetricsSender;
        private readonly IBackgroundTasksStatisticsMetricsSender backgroundTasksStatisticsMetricsSender;
        private readonly IKELiteWebEditorTasksStatisticsMetricsSender landaNexWebEditorTasksStatisticsMetricsSender;
        private readonly IApplicationInstallationLocation applicationInstallationLocation;
        private readonly ILicenceStatisticsMetricsSender licenceStatisticsMetricsSender;
        private readonly IBadDCsStatisticsMetricsSender badDCsStatisticsMetricsSender;
        private readonly IRootLogger logger;

        /// <summary>
        /// All twelve dependencies are required; a null one fails construction with
        /// ArgumentNullException naming it, which keeps TrySubmit free of null checks.
        /// </summary>
        public StatisticsMetricsSender([NotNull] IDCsCountStatisticsMetricsSender dCsCountStatisticsMetricsSender, [NotNull] IDatabaseStatisticsMetricsSender databaseStatisticsMetricsSender, [NotNull] IApplicationStatisticsMetricsSender applicationStatisticsMetricsSender, [NotNull] IMachineStatisticsMetricsSender machineStatisticsMetricsSender, [NotNull] IUserStatisticsMetricsSender userStatisticsMetricsSender, [NotNull] ISettingsStatisticsMetricsSender settingsStatisticsMetricsSender, [NotNull] IBackgroundTasksStatisticsMetricsSender backgroundTasksStatisticsMetricsSender, [NotNull] IKELiteWebEditorTasksStatisticsMetricsSender landaNexWebEditorTasksStatisticsMetricsSender, [NotNull] IApplicationInstallationLocation applicationInstallationLocation, [NotNull] ILicenceStatisticsMetricsSender licenceStatisticsMetricsSender, [NotNull] IBadDCsStatisticsMetricsSender badDCsStatisticsMetricsSender, [NotNull] IRootLogger logger)
        {
            this.dCsCountStatisticsMetricsSender = dCsCountStatisticsMetricsSender ?? throw new ArgumentNullException("dCsCountStatisticsMetricsSender");
            this.databaseStatisticsMetricsSender = databaseStatisticsMetricsSender ?? throw new ArgumentNullException("databaseStatisticsMetricsSender");
            this.applicationStatisticsMetricsSender = applicationStatisticsMetricsSender ?? throw new ArgumentNullException("applicationStatisticsMetricsSender");
            this.machineStatisticsMetricsSender = machineStatisticsMetricsSender ?? throw new ArgumentNullException("machineStatisticsMetricsSender");
            this.userStatisticsMetricsSender = userStatisticsMetricsSender ?? throw new ArgumentNullException("userStatisticsMetricsSender");
            this.settingsStatisticsMetricsSender = settingsStatisticsMetricsSender ?? throw new ArgumentNullException("settingsStatisticsMetricsSender");
            this.backgroundTasksStatisticsMetricsSender = backgroundTasksStatisticsMetricsSender ?? throw new ArgumentNullException("backgroundTasksStatisticsMetricsSender");
            this.landaNexWebEditorTasksStatisticsMetricsSender = landaNexWebEditorTasksStatisticsMetricsSender ?? throw new ArgumentNullException("landaNexWebEditorTasksStatisticsMetricsSender");
            this.applicationInstallationLocation = applicationInstallationLocation ?? throw new ArgumentNullException("applicationInstallationLocation");
            this.licenceStatisticsMetricsSender = licenceStatisticsMetricsSender ?? throw new ArgumentNullException("licenceStatisticsMetricsSender");
            this.badDCsStatisticsMetricsSender = badDCsStatisticsMetricsSender ?? throw new ArgumentNullException("badDCsStatisticsMetricsSender");
            this.logger = logger ?? throw new ArgumentNullException("logger");
        }

        /// <summary>
        /// The caller supplies the event id, so each pass needs a fresh Guid if its events are to
        /// be told apart from those of an earlier pass.
        /// </summary>
        public void TrySubmit(Guid eventId)
        {
            // One try block wraps the whole sequence, so the first sender that throws ends the
            // pass. For example, if the database sender fails, the DC counts call before it has
            // already run, but the application, machine, user, settings, task, licence and bad DCs
            // senders are not called.
            try
            {
                dCsCountStatisticsMetricsSender.Submit(eventId);
                databaseStatisticsMetricsSender.Submit(eventId);
                applicationStatisticsMetricsSender.Submit(eventId);
                machineStatisticsMetricsSender.Submit(eventId);
                userStatisticsMetricsSender.Submit(eventId);
                settingsStatisticsMetricsSender.SubmitLandaNexCoreSettings(eventId);
                backgroundTasksStatisticsMetricsSender.Submit(eventId);
                landaNexWebEditorTasksStatisticsMetricsSender.Submit(eventId);

                // Existence is checked on each pass, so adding or removing the licence file
                // changes whether licence statistics are sent on the next pass; bad DCs statistics
                // are sent either way.
                if(applicationInstallationLocation.LicenceFile.Exists)
                {
                    licenceStatisticsMetricsSender.Submit(eventId);
                }

                badDCsStatisticsMetricsSender.Submit(eventId);
            }
            catch(Exception ex)
            {
                // Only the first failure of a pass is logged, with its exception; the error does
                // not reach the caller, so a failed pass leaves no signal other than this log
                // entry.
                logger.Error("Error while trying to submit statistics metrics", ex);
            }
        }
    }
}
