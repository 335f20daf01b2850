/*
 * Turns stored document content into a parsed LandaNexDocument, choosing the parser by the
 * interfaces the document implements. Results are kept in a SizeLimitedCache of 500 entries keyed
 * by document id plus the MRI-code flag. Both Get overloads go through GetCached, which runs the
 * parsing delegate only on a miss; the proxy overload always uses the false flag. Invalidate
 * removes both flag variants for one document.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using RoboContainer;
using RoboContainer.Infection;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Caching;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    /// <summary>
    /// Parses document content into LandaNexDocument objects and caches the result per document id
    /// and MRI-code flag.
    /// </summary>
    public class FormatsDocumentGetter : IFormatsDocumentGetter
    {
        [ContainerConstructor]
        public FormatsDocumentGetter([NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator, [NotNull] IIonDocumentSmartFactory ionDocumentFactory, [NotNull] IStatDocumentSmartFactory statDocumentFactory)
        {
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
            this.ionDocumentFactory = ionDocumentFactory ?? throw new ArgumentNullException(nameof(ionDocumentFactory));
            this.statDocumentFactory = statDocumentFactory ?? throw new ArgumentNullException(nameof(statDocumentFactory));
            documentsCache = new SizeLimitedCache<LandaNexTuple<Guid, bool>, LandaNexDocument>(documentsCacheSize);
        }

        public LandaNexDocument Get(IDocument document, bool addMriCodeInfo = false)
        {
            // The same document parsed with and without MRI code info gets two separate entries,
            // because the flag changes the input properties.
            return GetCached(Key(document.Id, addMriCodeInfo), () => GetUncachedDocument(document, addMriCodeInfo));
        }

        public LandaNexDocument Get(IDocumentProxy documentProxy)
        {
            return GetCached(Key(documentProxy.Id, false), () =>
                                                               {
                                                                   // The stream is opened inside the delegate, so a
                                                                   // cache hit never reads the proxy's data.
                                                                   using(var stream = documentProxy.Data.GetStream())
                                                                       return landaNexDocumentsCreator.GetLandaNexDocument(stream, new LandaNexInputProperties());
                                                               });
        }

        public void Invalidate(IDocument document)
        {
            // Both keys are removed because the document may have been cached under either flag
            // value.
            documentsCache.Invalidate(Key(document.Id, true));
            documentsCache.Invalidate(Key(document.Id, false));
        }

        public LandaNexDocument TryGet(IDocumentProxy documentProxy)
        {
            // Turns any read or parse failure into null.
            try
            {
                return Get(documentProxy);
            }
            catch(Exception)
            {
                return null;
            }
        }

        private static LandaNexTuple<Guid, bool> Key(Guid id, bool addMriCode)
        {
            return new LandaNexTuple<Guid, bool>(id, addMriCode);
        }

        private LandaNexDocument GetCached(LandaNexTuple<Guid, bool> key, Func<LandaNexDocument> getUncachedDocument)
        {
            LandaNexDocument d;
            if(documentsCache.TryGetValue(key, out d))
                return d;
            // A throwing delegate leaves the cache unchanged, so the next call for the same key
            // parses again.
            d = getUncachedDocument();
            documentsCache[key] = d;
            return d;
        }

        private LandaNexDocument GetUncachedDocument(IDocument document, bool addMriCodeInfo)
        {
            // The stream comes from the document's decompressed content and is disposed after
            // whichever parser returns.
            using(var stream = document.GetDocumentContent().GetData().GetStream())
            {
                var props = GetInputProperties(document.DC, addMriCodeInfo);
                // The first matching branch picks the parser, so the order only matters for a
                // document that implements several of these interfaces. All five types in this
                // test go to GetLandaNexFnsDocument.
                if(document is Data.MNSReport.IReport || document is Fns534Base.IWarrantDocument || document is Fns534.IReportAttachmentDocument || document is Fns534Submission.Documents.IFns534SubmissionDocument || document is Fns534Submission.Documents.IFns534SubmissionAttachmentDocument)
                    return landaNexDocumentsCreator.GetLandaNexFnsDocument(stream, props);
                if(document is ION.IFnsIonRequestDocument)
                    return ionDocumentFactory.Create(stream, props);
                if(document is StatReport.IStatReportDocument)
                    return statDocumentFactory.Create(stream, props);
                if(document is Fss.IFssReportDocument)
                    return landaNexDocumentsCreator.GetLandaNexFssDocument(stream, props);
                // Any other document type is an error, reported with its runtime type name.
                throw new ApplicationException("Error get formats parser for document type " + document.GetType().Name);
            }
        }

        private LandaNexInputProperties GetInputProperties(IDC dc, bool addMriCodeInfo)
        {
            var props = new LandaNexInputProperties();
            if(addMriCodeInfo)
            {
                // When the flag is set but there is no account or no MRI code, the properties stay
                // empty. Parsing then proceeds as if the flag were false, while the result is
                // still cached under the true key.
                if(dc?.Account != null && dc.Account.HasMriCode)
                    props.AddMriCode(dc.Account.MriCode);
            }
            return props;
        }

        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;
        private readonly IIonDocumentSmartFactory ionDocumentFactory;
        private readonly IStatDocumentSmartFactory statDocumentFactory;
        private readonly SizeLimitedCache<LandaNexTuple<Guid, bool>, LandaNexDocument> documentsCache;

        private const int documentsCacheSize = 500;
    }
}
