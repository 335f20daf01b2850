/*
 * Checks a warrant check task and either returns its result or throws ApplicationException with a
 * message containing the dc id. The checks run in a fixed order: missing task, non-Success status,
 * present error info, then missing result. The first failing condition decides the message.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Warrant
{
    public class WarrantCheckResultValidator : IWarrantCheckResultValidator
    {
        public LandaNexCheckResultInfo Validate(LandaNexCheckTask checkTask, IDC dc)
        {
            if(dc == null)
                throw new ArgumentNullException("dc");

            if(checkTask == null)
                throw new ApplicationException(string.Format("Не смогли получить доверенность для ДО '{0}'. Обратитесь в тех. поддержку.", dc.Id));

            // Only Success passes. Executing, Failed and Unknown all throw here, so a task that is
            // still executing is reported as an error rather than waited on.
            if(checkTask.Status != LandaNexCheckStatus.Success)
                throw new ApplicationException(string.Format("Не смогли получить доверенность для ДО '{0}'. Статус: '{1}'.", dc.Id, checkTask.Status));

            // Even a Success task is rejected if it carries error info. The message then includes
            // that info's user-facing text.
            if(checkTask.ErrorInfo != null)
                throw new ApplicationException(string.Format("Не смогли получить доверенность для ДО '{0}', {1}", dc.Id, checkTask.ErrorInfo.UserMessage));

            if(checkTask.Result == null)
                throw new ApplicationException(string.Format("Неизвестная ошибка получения доверенности для ДО '{0}'. Обратитесь в тех. поддержку.", dc.Id));

            return checkTask.Result;
        }
    }
}
