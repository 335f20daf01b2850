/*
 * Collects a form variant's properties from a content stream. A collector factory assembled once
 * in the constructor serves every call, and each Get asks it for a collector matching the variant
 * id, the current classification snapshot and an optional scenario.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.Forms.PropertiesCollector;
using Kontur.Forms.PropertiesCollector.Modules;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Formats
{
	internal class LocalPropertiesProvider
	{
		private readonly IClassificationProvider classificationProvider;
		private readonly IPropertiesCollectorFactory propertiesCollectorFactory;

		public LocalPropertiesProvider(IClassificationProvider classificationProvider)
		{
			this.classificationProvider = classificationProvider;
			// The factory is built once with embedded-resource settings; its log output goes to
			// SilentLog and is discarded.
			propertiesCollectorFactory = new PropertiesCollectorFactory(
				new FlashPropertiesCollectorFactory(
					new AssemblyResourceProvider(), new SilentLog()
				), new FormatsPropertiesCollectorSettings(), new SilentLog());
		}

		public IEnumerable<PropEntry> Get(
			Stream content,
			int gfv,
			List<Stream> additionalContents = null,
			string scenario = null
		)
		{
			// A new collector is obtained on each call, using the Fuf presentation and the
			// snapshot current at call time.
			var collector = propertiesCollectorFactory.GetCollector(gfv, classificationProvider.Snapshot, PresentationType.Fuf, scenario);
			// Only the projection to PropEntry is deferred; GetProperties itself runs here.
			var properties = collector.GetProperties(content, additionalContents).Select(x => new PropEntry(x.Key, x.Value));

			return properties;
		}
	}
}
