using System;
using TelnoVik.GARLENOR.ReportsSender.Gui.CommandListBox;

namespace TelnoVik.GARLENOR.ReportsSender.AddReports.CommandHolder.CommandLinkDataGenerators
{
    public interface ICommandLinkDataGenerator
    {
        /// <summary>
        /// The command that helps with an error of adding a document, or null when there is none.
        /// </summary>
        [CanBeNull]
        CommandLinkData CreateExceptionLinkData([CanBeNull] Exception exception);
    }
}
