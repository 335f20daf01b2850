/*
 * Assembles a CheckTask from a check task and its dc by combining three injected converters. The
 * state comes from the status converter, the docflow type from IDCTypeConverter, and the result
 * from the check result converter. The id and the error text are copied directly.
 */
using System;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class LandaNexCheckTaskToCheckTaskConverter : IKELiteCheckTaskToCheckTaskConverter
    {
        private readonly IKELiteCheckStatusToCheckStateConverter checkStateConverter;
        private readonly IDCTypeConverter dcTypeConverter;
        private readonly IKELiteCheckResultInfoToDocflowCheckResultConverter checkResultConverter;

        public LandaNexCheckTaskToCheckTaskConverter(
            [NotNull] IKELiteCheckStatusToCheckStateConverter checkStateConverter,
            [NotNull] IDCTypeConverter dcTypeConverter,
            [NotNull] IKELiteCheckResultInfoToDocflowCheckResultConverter checkResultConverter)
        {
            this.checkStateConverter = checkStateConverter ?? throw new ArgumentNullException(nameof(checkStateConverter));
            this.dcTypeConverter = dcTypeConverter ?? throw new ArgumentNullException(nameof(dcTypeConverter));
            this.checkResultConverter = checkResultConverter ?? throw new ArgumentNullException(nameof(checkResultConverter));
        }

        /// <summary>
        /// Both arguments are required. The dc type conversion throws for an unsupported DCType, so
        /// such a dc fails here even when the task has no result. ErrorMessage is the ToString of
        /// ErrorInfo, or null when ErrorInfo is null. Result stays null while the task has no
        /// Result, and the result converter is then not called.
        /// </summary>
        public CheckTask Convert(LandaNexCheckTask landaNexCheckTask, IDC dc)
        {
            if (landaNexCheckTask == null)
                throw new ArgumentNullException(nameof(landaNexCheckTask));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            return new CheckTask
                {
                    Id = landaNexCheckTask.TaskId,
                    State = checkStateConverter.Convert(landaNexCheckTask.Status),
                    DocflowType = dcTypeConverter.Convert(dc),
                    ErrorMessage = landaNexCheckTask.ErrorInfo?.ToString(),
                    Result = landaNexCheckTask.Result != null
                                 ? checkResultConverter.Convert(landaNexCheckTask.Result, dc)
                                 : null
                };
        }
    }
}
