/*
 * Gets non-null settings T and saves them without naming a file.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsService<T> where T : IXmlSettings
	{
		[NotNull]
		T Get();

		void Save([NotNull] T settings);
	}
}
