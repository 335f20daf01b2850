/*
 * Builds the core LandaNexCheckTask from a CheckTaskDTO returned by the API client. The task id is
 * copied and the status goes through the status converter. Error info and result are each passed
 * to their own converter only when present, and stay null otherwise. All three converters are
 * injected and null-checked once in the constructor, so Convert relies on them freely.
 */
using System;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckTaskDTOToLandaNexCheckTaskConverter : ICheckTaskDTOToLandaNexCheckTaskConverter
    {
        public CheckTaskDTOToLandaNexCheckTaskConverter([NotNull] ICheckTaskErrorInfoDTOToLandaNexCheckTaskErrorInfoConverter errorInfoConverter, [NotNull] ICheckStatusToLandaNexCheckStatusConverter checkStatusConverter, [NotNull] ICheckResultInfoDTOToLandaNexCheckResultInfoConverter resultInfoConverter)
        {
            if(errorInfoConverter == null)
                throw new ArgumentNullException("errorInfoConverter");
            if(checkStatusConverter == null)
                throw new ArgumentNullException("checkStatusConverter");
            if(resultInfoConverter == null)
                throw new ArgumentNullException("resultInfoConverter");
            this.errorInfoConverter = errorInfoConverter;
            this.checkStatusConverter = checkStatusConverter;
            this.resultInfoConverter = resultInfoConverter;
        }

        public LandaNexCheckTask Convert(CheckTaskDTO checkTaskDTO)
        {
            if(checkTaskDTO == null)
                throw new ArgumentNullException("checkTaskDTO");

            // Status is converted on every call. A task therefore always has a status, even when
            // error info and result are both null.
            var checkTask = new LandaNexCheckTask
                {
                    TaskId = checkTaskDTO.TaskId,
                    ErrorInfo = ConvertErrorInfoFor(checkTaskDTO),
                    Status = checkStatusConverter.Convert(checkTaskDTO.Status),
                    Result = ConvertResultInfoFor(checkTaskDTO)
                };

            return checkTask;
        }

        /// <summary>
        /// The null guard matters because the error-info converter shown here throws
        /// ArgumentNullException on null input. A DTO without error info keeps ErrorInfo null
        /// instead of failing the whole conversion.
        /// </summary>
        private LandaNexCheckTaskErrorInfo ConvertErrorInfoFor(CheckTaskDTO checkTaskDTO)
        {
            if(checkTaskDTO.ErrorInfo == null)
                return null;
            return errorInfoConverter.Convert(checkTaskDTO.ErrorInfo);
        }

        /// <summary>
        /// Same guard for the result. A DTO without a result yields a null Result rather than
        /// reaching the result converter, which throws on null. Callers such as the warrant
        /// validator then see the missing result and report it themselves.
        /// </summary>
        private LandaNexCheckResultInfo ConvertResultInfoFor(CheckTaskDTO checkTaskDTO)
        {
            if(checkTaskDTO.Result == null)
                return null;
            return resultInfoConverter.Convert(checkTaskDTO.Result);
        }

        private readonly ICheckTaskErrorInfoDTOToLandaNexCheckTaskErrorInfoConverter errorInfoConverter;
        private readonly ICheckStatusToLandaNexCheckStatusConverter checkStatusConverter;
        private readonly ICheckResultInfoDTOToLandaNexCheckResultInfoConverter resultInfoConverter;
    }
}
