/*
 * Turns a set of named resource streams into a fully wired classification snapshot. Build first
 * returns any snapshot already stored on the input. Otherwise it merges the resources into one
 * stream, reads the single formats-properties resource, builds the core Classification and then
 * each helper on top of it, and stores the result back on the input when the input can hold one.
 * TryBuild wraps Build so that any failure is logged and reported as null instead of thrown.
 * Merging errors from ResourceUnitor are relayed through the OnResourceUnitingError event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kontur.FormsClassification.Core.FormatsProperties;
using Kontur.FormsClassification.Core.ResourceProviders;
using Kontur.FormsClassification.Core.Tools;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.FormsClassification.FictionTools;
using Kontur.FormsClassification.Packs;
using Kontur.FormsClassification.Resolver;
using Kontur.FormsClassification.Trash;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Core
{
	public class ClassificationSnapshotBuilder : IClassificationSnapshotBuilder
	{
		private readonly ILog log;
		private readonly IClassificationSettings settings;

		public ClassificationSnapshotBuilder(IClassificationSettings settings, ILog log)
		{
			this.settings = settings;
			this.log = log;
		}

		/// <summary>
		/// Returns null on any exception, including a missing or duplicated formats-properties
		/// resource, after logging it; ResourceValidator treats that null as invalid resources.
		/// </summary>
		public IClassificationSnapshot TryBuild(IResourcesIdentified resourcesIdentified)
		{
			try
			{
				return Build(resourcesIdentified);
			}
			catch (Exception e)
			{
				log.Error(e);
				return null;
			}
		}

		public IClassificationSnapshot Build(IResourcesIdentified resourcesIdentified)
		{
			// Inputs that implement the holder act as a cache: a second Build on the same object
			// returns the same snapshot without rereading any stream.
			var snapshotHolder = resourcesIdentified as IClassificationSnapshotHolder;
			if (snapshotHolder?.Snapshot != null)
				return snapshotHolder.Snapshot;

			var info = resourcesIdentified.Info;
			var infoType = resourcesIdentified.InfoType;
			var resources = resourcesIdentified.Resources;
			
			var resourceUnitor = new ResourceUnitor(log);
			// The handler looks the event up when a message arrives, so subscribers added after
			// this point still receive it; with no subscribers the message is dropped.
			resourceUnitor.OnError += message => OnResourceUnitingError?.Invoke(message);
			var fullStream = resourceUnitor.ConstructFullStream(resources);

			var bindingResolver = new BindingResolver();
var formatsPropertiesStream = GetStream(resources, "formats-properties.xml", info);
			var formatPropertiesInternal = new FormatPropertiesInternal(formatsPropertiesStream, bindingResolver);

			// Each constructor below receives objects created above it, so this order follows
			// their dependencies and must be kept when adding or moving helpers.
			var formsClassification = new Classification(settings, fullStream, log, formatPropertiesInternal);

			var titleDescriptionContainer = new TitleDescriptionContainer(formsClassification);
			var formatProperties = new FormatProperties(formsClassification, formatPropertiesInternal, log, titleDescriptionContainer, bindingResolver);

			var classificationTrash = new ClassificationTrash(formsClassification, log);
			var periodCodesHelper = new PeriodCodesHelper(formatProperties, classificationTrash);
			var descriptionPeriodHelper = new DescriptionPeriodHelper(formatProperties, formsClassification, periodCodesHelper);

			var emptyFilesCache = new EmptyFilesCache(formsClassification, classificationTrash, log);
			var formInPackHelper = new FormInPackHelper(formsClassification, log);
			var sppfd = new Sppfd(formsClassification, classificationTrash, log);
			var resolver = new FormsClassification.Resolver.Resolver(formsClassification, settings, log);
			var formatsSynonyms = new FormatsSynonyms(formsClassification, formatProperties, log);
			var titleResolver = new TitleResolver(formsClassification, periodCodesHelper, sppfd, formatProperties, resolver, classificationTrash, log, titleDescriptionContainer);
			var docTypeResolver = new DocTypeResolver(formsClassification, log);
			var periodConverter = new Periods.PeriodConverter(formsClassification, formatProperties);
			var snapshot = new ClassificationSnapshot(info, infoType, formsClassification, emptyFilesCache, sppfd, formInPackHelper, classificationTrash, formatProperties, resolver,
				formatsSynonyms, periodCodesHelper, titleResolver, descriptionPeriodHelper, docTypeResolver, periodConverter);

			log.Info($"ClassificationSnapshot was built from resources: '{info}'.");

			// Stored only after a successful build; an exception above leaves the holder empty, so
			// a later call builds again.
			if (snapshotHolder != null)
				snapshotHolder.Snapshot = snapshot;
			return snapshot;
		}

		private Stream GetStream(IList<NamedStream> resources, string name, string caption)
		{
			// Matches by case-insensitive suffix, so 'pack/Formats-Properties.XML' counts; exactly
			// one match is required, and zero or several matches throw.
			var findResources = resources.Where(res => res.Name.EndsWith(name, StringComparison.OrdinalIgnoreCase)).ToList();
			if (findResources.Count == 0)
				throw new InvalidOperationException($"Not found resource named '{name}' ({caption})");
			if (findResources.Count > 1)
				throw new InvalidOperationException($"Found too many resources named '{name}' ({caption})");
			
			return findResources.Single().Stream;
		}

		public event Action<string> OnResourceUnitingError;
	}
}
