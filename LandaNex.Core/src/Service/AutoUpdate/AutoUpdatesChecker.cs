/*
 * Runs one update check on request. It asks the service whether an update is needed and, if so,
 * raises LandaNexUpdateRequired with the stored update information or with the exception hit while
 * reading it. A failure of the need-update request is logged and counts as no update, so
 * CheckUpdates does not throw for it.
 */
using System;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;
using LandaNex.Common.Tools.Attributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate
{
    [InstanceIsThreadSafe]
    public class AutoUpdatesChecker : IAutoUpdatesChecker
    {
        /// <summary>
        /// The empty delegate keeps the event non-null, so it can be raised without checking for
        /// subscribers.
        /// </summary>
        public event Action<AutoUpdateInfo, Exception> LandaNexUpdateRequired = delegate { };

        [NotNull]
        private readonly IAutoUpdateService autoUpdateService;

        public AutoUpdatesChecker([NotNull] IAutoUpdateService autoUpdateService)
        {
            if (autoUpdateService == null)
                throw new ArgumentNullException("autoUpdateService");
            this.autoUpdateService = autoUpdateService;
        }

        public bool CheckUpdates()
        {
            bool needUpdate = false;
            try
            {
                needUpdate = autoUpdateService.LandaNexNeedsUpdate();
            }
            catch (Exception e)
            {
                log.Error("Ошибка при проверке необходимости обновлений.", e);
            }
            if (needUpdate)
            {
                var autoUpdateInfoWithException = GetAutoUpdateInfo();
                // Either argument may be null: the info is null when reading it failed or when the
                // service returned null, and the exception is null on success.
                LandaNexUpdateRequired(autoUpdateInfoWithException.Item1, autoUpdateInfoWithException.Item2);
            }
            return needUpdate;
        }

        private LandaNexTuple<AutoUpdateInfo, Exception> GetAutoUpdateInfo()
        {
            AutoUpdateInfo info = null;
            Exception exception = null;
            try
            {
                info = autoUpdateService.GetAutoUpdateInfoFromDefaultServer();
            }
            catch (Exception e)
            {
                log.Error("Ошибка при загрузке информации об обновлениях.", e);
                exception = e;
            }
            return new LandaNexTuple<AutoUpdateInfo, Exception>(info, exception);
        }

        [NotNull]
        private static readonly ILog log = LogManager.GetLogger("");
    }
}
