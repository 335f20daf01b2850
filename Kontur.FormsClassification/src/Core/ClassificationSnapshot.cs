/*
 * Bundles the resources description and every helper built from one resource set into a single
 * object that is handed out as a whole. The constructor stores each argument in a get-only
 * property and does nothing else. Which helper instances a snapshot holds therefore cannot change
 * after construction, so a reader that keeps one snapshot keeps a matching set of helpers even
 * after the provider swaps in a newer one.
 */
using Kontur.FormsClassification.FictionTools;
using Kontur.FormsClassification.FormatsProperties;
using Kontur.FormsClassification.Packs;
using Kontur.FormsClassification.Trash;

namespace Kontur.FormsClassification.Core
{
	public class ClassificationSnapshot : IClassificationSnapshot
	{
		/// <summary>
		/// No argument is checked for null; each is stored as given.
		/// </summary>
		public ClassificationSnapshot(
			string resourcesInfo,
			string resourcesInfoType,
			IClassification classification,
			IEmptyFilesCache emptyFilesCache,
			ISppfd sppfd,
			IFormInPackHelper formInPackHelper,
			IClassificationTrash classificationTrash,
			IFormatProperties formatProperties,
			Resolver.IResolver resolver,
			IFormatsSynonyms formatsSynonyms,
			IPeriodCodesHelper periodCodesHelper,
			ITitleResolver titleResolver,
			IDescriptionPeriodHelper descriptionPeriodHelper,
			IDocTypeResolver docTypeResolver,
			Periods.IPeriodConverter periodConverter)
		{
			ResourcesInfo = resourcesInfo;
			ResourcesInfoType = resourcesInfoType;
			Classification = classification;
			EmptyFilesCache = emptyFilesCache;
			Sppfd = sppfd;
			FormInPackHelper = formInPackHelper;
			ClassificationTrash = classificationTrash;
			FormatProperties = formatProperties;
			Resolver = resolver;
			FormatsSynonyms = formatsSynonyms;
			PeriodCodesHelper = periodCodesHelper;
			TitleResolver = titleResolver;
			DescriptionPeriodHelper = descriptionPeriodHelper;
			DocTypeResolver = docTypeResolver;
			PeriodConverter = periodConverter;
		}

		/// <summary>
		/// These two describe the resource set the snapshot was built from, as passed in by its
		/// builder.
		/// </summary>
		public string ResourcesInfo { get; }
		public string ResourcesInfoType { get; }
		public IDescriptionPeriodHelper DescriptionPeriodHelper { get; }
		public IDocTypeResolver DocTypeResolver { get; }
		public Periods.IPeriodConverter PeriodConverter { get; }

		public IClassification Classification { get; }
		public IEmptyFilesCache EmptyFilesCache { get; }
		public ISppfd Sppfd { get; }
		public IFormInPackHelper FormInPackHelper { get; }
		public IClassificationTrash ClassificationTrash { get; }
		public IFormatProperties FormatProperties { get; }
		public Resolver.IResolver Resolver { get; }
		public IFormatsSynonyms FormatsSynonyms { get; }
		public IPeriodCodesHelper PeriodCodesHelper { get; }
		public ITitleResolver TitleResolver { get; }
	}
}
