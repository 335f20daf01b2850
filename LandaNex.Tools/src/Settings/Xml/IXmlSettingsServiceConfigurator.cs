/*
 * Fluent configurator: each With option returns the configurator for chaining, adding fixing,
 * saving on get or caching, and Build returns the finished non-null IXmlSettingsService.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public interface IXmlSettingsServiceConfigurator<T> where T : IXmlSettings
	{
		[NotNull]
		IXmlSettingsServiceConfigurator<T> WithSettingsFixing([NotNull] IXmlSettingsFixer<T> settingsFixer);
		[NotNull]
		IXmlSettingsServiceConfigurator<T> WithSavingOnGet();
		[NotNull]
		IXmlSettingsServiceConfigurator<T> WithCaching();

		[NotNull]
		IXmlSettingsService<T> Build();
	}
}
