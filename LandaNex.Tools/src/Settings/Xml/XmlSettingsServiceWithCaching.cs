/*
 * Decorator that loads settings from the wrapped service once and then keeps serving that object,
 * replacing it on each save.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public class XmlSettingsServiceWithCaching<T> : IXmlSettingsService<T> where T : IXmlSettings
	{
		public XmlSettingsServiceWithCaching([NotNull] IXmlSettingsService<T> settingsService)
		{
			this.settingsService = settingsService ?? throw new ArgumentNullException("settingsService");
		}

		#region IXmlSettingsService<T> Members

		public T Get()
		{
			if(settings == null)
			{
				lock(this)
				{
					// The second check inside the lock stops two threads that both saw null from
					// loading twice. A null result is not cached, so the next Get loads again.
					if(settings == null)
						settings = settingsService.Get();
				}
			}
			return settings;
		}

		public void Save(T settings)
		{
			if(settings == null) throw new ArgumentNullException("settings");
			lock(this)
			{
				settingsService.Save(settings);
				// The cache is updated only after the inner save returns, so a failed save leaves
				// the cached object as it was.
				this.settings = settings;
			}
		}

		#endregion

		private readonly IXmlSettingsService<T> settingsService;
		private T settings;
	}
}
