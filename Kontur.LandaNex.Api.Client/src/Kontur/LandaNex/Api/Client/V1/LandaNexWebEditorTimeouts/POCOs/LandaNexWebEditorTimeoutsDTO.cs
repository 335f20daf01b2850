using System;

namespace Kontur.LandaNex.Api.Client.V1.LandaNexWebEditorTimeouts.POCOs
{
    /// <summary>
    /// The pauses before each next repeat, by kind of error.
    /// </summary>
    public class LandaNexWebEditorTimeoutsDTO
    {
        public TimeSpan[] TaskDataGettingExceptionTimeouts { get; set; }

        public TimeSpan[] ClientExceptionTimeouts { get; set; }

        public TimeSpan[] ServiceExceptionTimeouts { get; set; }

        public TimeSpan[] UnknownExceptionTimeouts { get; set; }
    }
}
