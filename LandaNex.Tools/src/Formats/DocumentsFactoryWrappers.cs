/*
 * Static builders, one per document kind, pair a library factory with the shared fixer list inside
 * the generic DocumentsFactory. As a result, every kind gets the same Flash-mode parsing followed
 * by the same post-parse fixing.
 */
using Kontur.FormsClassification.Core;
using TelnoVik.Formats;
using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fss;
using TelnoVik.Formats.Ion;
using TelnoVik.Formats.Pfr;
using TelnoVik.Formats.Stat;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class DocumentFixersFactory
    {
        /// <summary>
        /// Builds a new array on each call, so factories never share fixer instances; the
        /// reporting-period fixer is its single entry.
        /// </summary>
        public static IDocumentFixer[] Get()
        {
            return new IDocumentFixer[]
            {
                new ReportingDatePeriodFixer()
            };
        }
    }

    public class DocumentsFactoryCreator
    {
        /// <summary>
        /// The general factory goes through UniversalDocumentsFactoryWrapper instead of a per-kind
        /// factory, so its results are typed only as the base IDocument.
        /// </summary>
        public static IDocumentsFactory<TelnoVik.Formats.IDocument> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<TelnoVik.Formats.IDocument>(
                new UniversalDocumentsFactoryWrapper(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }

    public class FnsDocumentsFactoryCreator
    {
        /// <summary>
        /// This and the creators below differ only in the inner factory and the result type; each
        /// gets the caller's provider and a fresh fixer array.
        /// </summary>
        public static IDocumentsFactory<FnsDocument> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<FnsDocument>(
                new FnsDocumentFactory(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }

    public class FssDocumentsFactoryCreator
    {
        public static IDocumentsFactory<FssDocument> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<FssDocument>(
                new FssDocumentsFactory(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }

    public class IonDocumentsFactoryCreator
    {
        public static IDocumentsFactory<IonDocument> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<IonDocument>(
                new IonDocumentFactory(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }

    public class IonDocumentsOldFactoryCreator
    {
        /// <summary>
        /// The older Ion format has its own factory and document type, so it needs a creator
        /// separate from the Ion one.
        /// </summary>
        public static IDocumentsFactory<IonDocumentOld> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<IonDocumentOld>(
                new IonDocumentOldFactory(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }

    public class PfrDocumentsFactoryCreator
    {
        public static IDocumentsFactory<PfrDocument> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<PfrDocument>(
                new PfrDocumentsFactory(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }

    public class StatDocumentsFactoryCreator
    {
        public static IDocumentsFactory<StatDocument> Get(IClassificationProvider classificationProvider)
        {
            return new DocumentsFactory<StatDocument>(
                new StatDocumentFactory(classificationProvider),
                DocumentFixersFactory.Get());
        }
    }
}
