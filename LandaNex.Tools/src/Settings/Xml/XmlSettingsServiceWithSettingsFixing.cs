/*
 * Decorator that passes each loaded settings object through an IXmlSettingsFixer before returning
 * it; saving is forwarded unchanged.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public class XmlSettingsServiceWithSettingsFixing<T> : IXmlSettingsService<T> where T : IXmlSettings
	{
		public XmlSettingsServiceWithSettingsFixing([NotNull] IXmlSettingsService<T> settingsService, [NotNull] IXmlSettingsFixer<T> settingsFixer)
		{
			this.settingsService = settingsService ?? throw new ArgumentNullException("settingsService");
			this.settingsFixer = settingsFixer ?? throw new ArgumentNullException("settingsFixer");
		}

		#region IXmlSettingsService<T> Members

		public T Get()
		{
			T settings = settingsService.Get();
			// Nothing is taken back from Fix, so a fixer must make its changes on the object
			// itself. Save does not run the fixer.
			settingsFixer.Fix(settings);
			return settings;
		}

		public void Save(T settings)
		{
			if (settings == null) throw new ArgumentNullException("settings");
			settingsService.Save(settings);
		}
		#endregion

		private readonly IXmlSettingsService<T> settingsService;
		private readonly IXmlSettingsFixer<T> settingsFixer;
	}
}
