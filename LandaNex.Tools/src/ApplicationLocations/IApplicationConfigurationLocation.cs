/*
 * Describes where the application's configuration lives: one root directory and a set of settings
 * files, each for a specific part of the program. Every member is annotated NotNull, so an
 * implementation must return an object even when the file does not yet exist on disk.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
	/// <summary>
	/// Files and directories are exposed through the LandaNex.Common.Tools.IO abstractions rather
	/// than System.IO types.
	/// </summary>
	public interface IApplicationConfigurationLocation
    {
        [NotNull]
        global::LandaNex.Common.Tools.IO.IDirectory RootDirectory { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile AutomationSettingFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile LandaNexCoreDLLSettingFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile ReportsSenderExeFormsFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile ReportsSenderExeSettingFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile ExportSettingFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile OperatorsSettingFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile PrintSettingFile { get; }
        [NotNull]
        global::LandaNex.Common.Tools.IO.IFile ReportingApiSettingFile { get; }
    }
}
