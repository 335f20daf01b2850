/*
 * Loads and saves one settings object of type T. The provider names the file, the manager does the
 * XML work, and the factory supplies a fresh object whenever no usable file exists. Get falls back
 * to the factory both for a missing file and for any exception while reading, and logs the latter.
 * Save lets failures reach the caller.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public class XmlSettingsService<T> : IXmlSettingsService<T> where T : IXmlSettings
	{
		public XmlSettingsService([NotNull] IXmlSettingsFileProvider settingsFileProvider, [NotNull] IXmlSettingsFactory<T> settingsFactory, [NotNull] IXmlSettingsManager<T> manager, [NotNull] IRootLogger logger)
		{
			this.settingsFileProvider = settingsFileProvider ?? throw new ArgumentNullException("settingsFileProvider");
			this.settingsFactory = settingsFactory ?? throw new ArgumentNullException("settingsFactory");
			this.manager = manager ?? throw new ArgumentNullException("manager");
			this.logger = logger ?? throw new ArgumentNullException("logger");
		}

		/// <summary>
		/// The file is asked of the provider on every access rather than stored, so one Get may
		/// query it several times.
		/// </summary>
		private global::LandaNex.Common.Tools.IO.IFile SettingsFile
		{
			get { return settingsFileProvider.SettingsFile; }
		}
		#region IXmlSettingsService<T> Members

		public T Get()
		{
			if(!SettingsFile.Exists)
				return settingsFactory.Create();
			try
			{
				return manager.GetFromFile(SettingsFile);
			}
			catch(Exception exc)
			{
				logger.Error("Не смогли прочитать файл настроек '" + SettingsFile.GetPath() + "'", exc);
				return settingsFactory.Create();
			}
		}

		public void Save(T settings)
		{
			if (settings == null) throw new ArgumentNullException("settings");
			manager.SaveToFile(SettingsFile, settings);
		}

		#endregion

		private readonly IXmlSettingsFileProvider settingsFileProvider;
		private readonly IXmlSettingsFactory<T> settingsFactory;
		private readonly IXmlSettingsManager<T> manager;
		private readonly IRootLogger logger;
	}

}
