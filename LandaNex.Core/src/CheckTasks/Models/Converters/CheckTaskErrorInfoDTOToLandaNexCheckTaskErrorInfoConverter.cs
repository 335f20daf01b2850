/*
 * Copies the four fields of the API's error-info DTO one to one into a new
 * LandaNexCheckTaskErrorInfo: HTTP status code, error code, user message and system message. A
 * null DTO is rejected, so callers must test for absent error info first, as the task converter
 * does.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckTaskErrorInfoDTOToLandaNexCheckTaskErrorInfoConverter : ICheckTaskErrorInfoDTOToLandaNexCheckTaskErrorInfoConverter
    {
        public LandaNexCheckTaskErrorInfo Convert(Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs.CheckTaskErrorInfoDTO checkTaskErrorInfoDto)
        {
            if(checkTaskErrorInfoDto == null)
                throw new ArgumentNullException("checkTaskErrorInfoDto");
            return new LandaNexCheckTaskErrorInfo
                {
                    HttpStatusCode = checkTaskErrorInfoDto.HttpStatusCode,
                    ErrorCode = checkTaskErrorInfoDto.ErrorCode,
                    UserMessage = checkTaskErrorInfoDto.UserMessage,
                    SystemMessage = checkTaskErrorInfoDto.SystemMessage,
                };
        }
    }
}
