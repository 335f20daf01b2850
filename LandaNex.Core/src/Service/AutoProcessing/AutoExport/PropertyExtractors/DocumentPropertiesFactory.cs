/*
 * Builds, per document type, a DocumentProperties holding the getters of every extractor suitable
 * for that type, and serves it through cachedDictionary. Lookup by document instance uses the
 * runtime type, so each concrete type gets a getter set combined from all extractors it qualifies
 * for.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    public class DocumentPropertiesFactory : IDocumentPropertiesFactory
    {
        private readonly IDocumentPropertyExtractor[] propertyExtractors;

        private readonly Tools.CachedDataRetriever<Type, IDocumentProperties> cachedDictionary
            = new Tools.CachedDataRetriever<Type, IDocumentProperties>(() => false);

        public DocumentPropertiesFactory(IDocumentPropertyExtractor[] propertyExtractors)
        {
            this.propertyExtractors = propertyExtractors;
        }

        public IDocumentProperties GetPropertiesFor(IDocument document)
        {
            return GetPropertiesFor(document.GetType());
        }

        public IDocumentProperties GetPropertiesFor(Type documentType)
        {
            // Passes documentType to cachedDictionary, with InternalGetPropertiesFor as the way to
            // build the value for that key.
            return cachedDictionary.Get(documentType, () => InternalGetPropertiesFor(documentType));
        }

        private IDocumentProperties InternalGetPropertiesFor(Type documentType)
        {
            // Getters from all suitable extractors are merged into one dictionary keyed with
            // StringIgnoreCaseComparer. If two extractors register names that comparer treats as
            // equal, ToDictionary throws ArgumentException. A type that no extractor fits yields
            // an empty set, so every lookup on it fails.
            return new DocumentProperties(propertyExtractors.Where(extractor => extractor.IsSuitableFor(documentType))
                                                            .SelectMany(extractor => extractor.Converters)
                                                            .ToDictionary(
                                                                converterItem => converterItem.Key,
                                                                converterItem => converterItem.Value,
                                                                new StringIgnoreCaseComparer()));
        }
    }
}
