namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss.Parser
{
    using System;

    /// <summary>
    /// Exception for an FSS report whose form version is not supported. The parameterless form uses
    /// fixed texts. Message joins the short message and the comment with one space, and both parts
    /// also stay available as separate properties.
    /// </summary>
    public class FssReportNotSupportedVersion : Exception
    {
        public FssReportNotSupportedVersion()
            : this(shortMessage, comment)
        {
        }

        public FssReportNotSupportedVersion(string shortMessage, string comment)
            : base(shortMessage + " " + comment)
        {
            ShortMessage = shortMessage;
            Comment = comment;
        }

        public string ShortMessage { get; }
        public string Comment { get; }

        private const string shortMessage = "Некорректная версия формы.";
        private const string comment = "Версия формы в содержимом отчета должна иметь значение \"0.6\" или выше.";
    }
}
