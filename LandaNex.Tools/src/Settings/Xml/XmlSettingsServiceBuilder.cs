/*
 * Assembles an IXmlSettingsService<T> by wrapping a base XmlSettingsService in decorators, one per
 * configurator call. NextXmlSettingsService must come first, each With call wraps the current
 * service, and Build returns whatever is current.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Settings.Xml
{
	public class XmlSettingsServiceBuilder<T> : IXmlSettingsServiceBuilder<T>,
		IXmlSettingsServiceConfigurator<T> where T : IXmlSettings
	{
		public XmlSettingsServiceBuilder([NotNull] IXmlSettingsManager<T> manager, [NotNull] IRootLogger logger)
		{
			this.manager = manager ?? throw new ArgumentNullException("manager");
			this.logger = logger ?? throw new ArgumentNullException("logger");
		}

		/// <summary>
		/// Replaces any service built so far, so calling it again starts a new chain that shares
		/// the same manager and logger.
		/// </summary>
		public IXmlSettingsServiceConfigurator<T> NextXmlSettingsService(IXmlSettingsFileProvider settingsFileProvider, IXmlSettingsFactory<T> settingsFactory)
		{
			if(settingsFileProvider == null)
				throw new ArgumentNullException("settingsFileProvider");
			if(settingsFactory == null)
				throw new ArgumentNullException("settingsFactory");
			service = new XmlSettingsService<T>(settingsFileProvider, settingsFactory, manager, logger);
			return this;
		}

		public IXmlSettingsServiceConfigurator<T> WithSettingsFixing(IXmlSettingsFixer<T> settingsFixer)
		{
			if(settingsFixer == null)
				throw new ArgumentNullException("settingsFixer");
			if(service == null)
				throw new InvalidOperationException("Это действие должно быть вызвано после 'NextXmlSettingsService'");
			// Wrapping order equals call order, with the last call outermost. For example,
			// NextXmlSettingsService, then WithSettingsFixing, then WithCaching gives caching over
			// fixing, so Fix runs once on the first Get. Calling WithCaching before
			// WithSettingsFixing puts fixing outside, so Fix runs on every Get against the cached
			// object.
			service = new XmlSettingsServiceWithSettingsFixing<T>(service, settingsFixer);
			return this;
		}

		public IXmlSettingsServiceConfigurator<T> WithSavingOnGet()
		{
			if(service == null)
				throw new InvalidOperationException("Это действие должно быть вызвано после 'NextXmlSettingsService'");
			service = new XmlSettingsServiceWithSavingOnGet<T>(service);
			return this;
		}

		public IXmlSettingsServiceConfigurator<T> WithCaching()
		{
			if(service == null)
				throw new InvalidOperationException("Это действие должно быть вызвано после 'NextXmlSettingsService'");
			service = new XmlSettingsServiceWithCaching<T>(service);
			return this;
		}

		/// <summary>
		/// The builder keeps its service after Build, so further With calls wrap it again. A later
		/// Build then returns a different object, while the one already returned stays unchanged.
		/// </summary>
		public IXmlSettingsService<T> Build()
		{
			if(service == null)
				throw new InvalidOperationException("Это действие должно быть вызвано после 'NextXmlSettingsService'");
			return service;
		}

		private IXmlSettingsService<T> service;
		private readonly IXmlSettingsManager<T> manager;
		private readonly IRootLogger logger;
	}
}
