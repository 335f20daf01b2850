/*
 * Decorator whose Get writes back whatever the wrapped service returned, so defaults produced for
 * a missing or unreadable file get saved through the wrapped service.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public class XmlSettingsServiceWithSavingOnGet<T> : IXmlSettingsService<T> where T : IXmlSettings
	{
		public XmlSettingsServiceWithSavingOnGet([NotNull] IXmlSettingsService<T> settingsService)
		{
			this.settingsService = settingsService ?? throw new ArgumentNullException("settingsService");
		}

		#region IXmlSettingsService<T> Members

		public T Get()
		{
			T settings = settingsService.Get();
			// A failing save makes Get throw, and a null result throws ArgumentNullException here.
			Save(settings);
			return settings;
		}

		public void Save(T settings)
		{
			if (settings == null) throw new ArgumentNullException("settings");
			this.settingsService.Save(settings);
		}

		#endregion

		private readonly IXmlSettingsService<T> settingsService;
	}
}
