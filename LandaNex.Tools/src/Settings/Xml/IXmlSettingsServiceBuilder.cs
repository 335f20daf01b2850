/*
 * Starts a settings service configuration from a file provider and a settings factory, returning a
 * configurator that ends in Build.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsServiceBuilder<T> where T : IXmlSettings
	{
		[NotNull]
		IXmlSettingsServiceConfigurator<T> NextXmlSettingsService([NotNull] IXmlSettingsFileProvider settingsFileProvider, [NotNull] IXmlSettingsFactory<T> settingsFactory);
	}
}
