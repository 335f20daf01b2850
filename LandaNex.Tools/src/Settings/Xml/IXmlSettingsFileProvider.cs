/*
 * Supplies the non-null IFile holding XML settings.
 */
using JetBrains.Annotations;

using LandaNex.Common.Tools.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsFileProvider
	{
		[NotNull]
		IFile SettingsFile { get; }
	}
}
