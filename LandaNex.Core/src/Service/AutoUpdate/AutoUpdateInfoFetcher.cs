/*
 * Downloads a list of available versions over HTTP and decides whether a newer core version is on
 * offer. GetAutoUpdateInfoFromDefaultServer resolves the list's URI from settings and passes the
 * work to InvokeAutoUpdate, which wraps it in error handling. LoadVersionsData downloads the list
 * and decodes it into VersionsData, and GetAutoUpdateInfo compares the highest listed version with
 * the running core. The only instance state is the HTTP connector passed to the constructor.
 */
using System;
using System.Text;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    internal class AutoUpdateInfoFetcher : IAutoUpdateInfoFetcher
    {
        public AutoUpdateInfoFetcher([NotNull] IHttpConnector httpConnector)
        {
            if(httpConnector == null)
                throw new ArgumentNullException(nameof(httpConnector));
            this.httpConnector = httpConnector;
        }

        /// <summary>
        /// Fetches the version list and picks the highest version; any failure is logged and
        /// rethrown as AutoUpdateException.
        /// </summary>
        public AutoUpdateInfo GetAutoUpdateInfoFromDefaultServer()
        {
            // The URI argument is built before InvokeAutoUpdate's try block runs, so an invalid
            // configured link throws from here without being wrapped.
            return InvokeAutoUpdate(
                defaultVersionsDataFileUri,
                () =>
                {
                    // The property is read again here, so the settings are consulted twice per
                    // call.
                    var versionsData = LoadVersionsData(defaultVersionsDataFileUri);
                    return GetAutoUpdateInfo(versionsData, versionsData.GetMaxLandaNexVersion());
                });
        }

        private static AutoUpdateInfo InvokeAutoUpdate(Uri uri, Func<AutoUpdateInfo> method)
        {
            try
            {
                // Every exception from the delegate is caught, including an AutoUpdateException,
                // which is wrapped once more.
                return method();
            }
            catch(Exception e)
            {
                var message = string.Format(errorHeaderFormat, uri);
                log.Error(message, e);
                throw new AutoUpdateException(message, e);
            }
        }

        [NotNull]
        private static AutoUpdateInfo GetAutoUpdateInfo([NotNull] VersionsData versionsData, [CanBeNull] VersionData bestVersionToUpdateTo)
        {
            // A version that is not newer than the running core is dropped, so a non-null
            // BestVersionToUpdateTo always means an actual upgrade.
            if(bestVersionToUpdateTo != null
                && bestVersionToUpdateTo.Version <= LandaNexCore.CoreVersion)
                bestVersionToUpdateTo = null;
            return new AutoUpdateInfo(versionsData, bestVersionToUpdateTo);
        }

        [NotNull]
        private VersionsData LoadVersionsData([NotNull] Uri versionsDataFileUri)
        {
            using(Performance.Logger("NewVersionsInformation")
                .Logger("{0}", versionsDataFileUri.ToString())
                .Measure())
            {
                // The request has no payload and no extra options, and the whole response body is
                // decoded as UTF-8.
                var dataResult = httpConnector.Invoke(versionsDataFileUri, null, null);
                // The whole response is buffered in memory before decoding.
                var content = dataResult.Data.ReadAllBytes();
                return new VersionsData(Encoding.UTF8.GetString(content));
            }
        }

        private const string errorHeaderFormat = "Ошибка при загрузке информации об обновлениях с сервера {0}.";

        /// <summary>
        /// Built anew on each access, so a changed setting is used on the next call; the fixed URL
        /// applies only when the setting is null.
        /// </summary>
        private static Uri defaultVersionsDataFileUri => new Uri(LandaNexCoreSettingsProvider.Instance.Settings.AutoUpdateSettings.VersionsLink ?? "https://update.example/lite/autoupdate/v1/versions.xml");

        private static readonly ILog log = LogManager.GetLogger("");
        private readonly IHttpConnector httpConnector;
    }
}
