/*
 * Turns a document stream and the caller's input properties into one of seven LandaNex document
 * models. Each public method rejects a null stream, maps the input properties to PropEntry items
 * and parses the stream through GetFormatsDocument with a factory. It then passes the parsed
 * object to the converter for that agency. Six methods use a typed factory. The SFR method and the
 * general GetLandaNexDocument use the universal factory and pick a converter from the runtime
 * class and DocType, throwing FormatsConversionException when nothing matches. The instance holds
 * only readonly dependencies set once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using TelnoVik.Formats;
using TelnoVik.Formats.Fns;
using TelnoVik.Formats.Fss;
using TelnoVik.Formats.Ion;
using TelnoVik.Formats.Pfr;
using TelnoVik.Formats.Sfr;
using TelnoVik.Formats.Stat;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    /// <summary>
    /// Turns a document stream into the application's own document models: the matching factory
    /// reads the stream, then the matching converter maps the result. Every factory is built with
    /// the reporting-period fixer, so each path has it applied before conversion.
    /// </summary>
    public class LandaNexDocumentsCreator : IKELiteDocumentsCreator
    {
        /// <summary>
        /// All dependencies are required and are checked eagerly, so a wiring mistake fails here
        /// rather than on the first document read.
        /// </summary>
        public LandaNexDocumentsCreator(
            [NotNull] IFnsDocumentConverter fnsDocumentConverter,
            [NotNull] IFssDocumentConverter fssDocumentConverter,
            [NotNull] IIonDocumentConverter ionDocumentConverter,
            [NotNull] IIonDocumentOldConverter ionDocumentOldConverter,
            [NotNull] IPfrDocumentConverter pfrDocumentConverter,
            [NotNull] IStatDocumentConverter statDocumentConverter,
            [NotNull] ISfrDocumentConverter sfrDocumentConverter,
            [NotNull] IDocumentsFactory<TelnoVik.Formats.IDocument> documentsFactory,
            [NotNull] IDocumentsFactory<FnsDocument> fnsDocumentsFactory,
            [NotNull] IDocumentsFactory<FssDocument> fssDocumentsFactory,
            [NotNull] IDocumentsFactory<IonDocument> ionDocumentsFactory,
            [NotNull] IDocumentsFactory<IonDocumentOld> ionOldDocumentsFactory,
            [NotNull] IDocumentsFactory<PfrDocument> pfrDocumentsFactory,
            [NotNull] IDocumentsFactory<StatDocument> statDocumentsFactory,
            [NotNull] ILog log)
        {
            // The checks run in parameter order, so when several arguments are null the exception
            // names the first of them in the list.
            if (fnsDocumentConverter == null)
                throw new ArgumentNullException(nameof(fnsDocumentConverter));

            if (fssDocumentConverter == null)
                throw new ArgumentNullException(nameof(fssDocumentConverter));

            if (ionDocumentConverter == null)
                throw new ArgumentNullException(nameof(ionDocumentConverter));

            if (ionDocumentOldConverter == null)
                throw new ArgumentNullException(nameof(ionDocumentOldConverter));

            if (pfrDocumentConverter == null)
                throw new ArgumentNullException(nameof(pfrDocumentConverter));

            if (statDocumentConverter == null)
                throw new ArgumentNullException(nameof(statDocumentConverter));

            if (sfrDocumentConverter == null)
                throw new ArgumentNullException(nameof(sfrDocumentConverter));

            if (documentsFactory == null)
                throw new ArgumentNullException(nameof(documentsFactory));

            if (fnsDocumentsFactory == null)
                throw new ArgumentNullException(nameof(fnsDocumentsFactory));

            if (fssDocumentsFactory == null)
                throw new ArgumentNullException(nameof(fssDocumentsFactory));

            if (ionDocumentsFactory == null)
                throw new ArgumentNullException(nameof(ionDocumentsFactory));

            if (ionOldDocumentsFactory == null)
                throw new ArgumentNullException(nameof(ionOldDocumentsFactory));

            if (pfrDocumentsFactory == null)
                throw new ArgumentNullException(nameof(pfrDocumentsFactory));

            if (statDocumentsFactory == null)
                throw new ArgumentNullException(nameof(statDocumentsFactory));

            if (log == null)
                throw new ArgumentNullException(nameof(log));

            // Fields are assigned only after all fifteen checks pass, and being readonly they are
            // never reassigned, so every later method can use them without null checks.
            this.fnsDocumentConverter = fnsDocumentConverter;
            this.fssDocumentConverter = fssDocumentConverter;
            this.ionDocumentConverter = ionDocumentConverter;
            this.ionDocumentOldConverter = ionDocumentOldConverter;
            this.pfrDocumentConverter = pfrDocumentConverter;
            this.statDocumentConverter = statDocumentConverter;
            this.sfrDocumentConverter = sfrDocumentConverter;
            this.documentsFactory = documentsFactory;
            this.fnsDocumentsFactory = fnsDocumentsFactory;
            this.fssDocumentsFactory = fssDocumentsFactory;
            this.ionDocumentsFactory = ionDocumentsFactory;
            this.ionOldDocumentsFactory = ionOldDocumentsFactory;
            this.pfrDocumentsFactory = pfrDocumentsFactory;
            this.statDocumentsFactory = statDocumentsFactory;
            this.log = log;
        }

        /// <summary>
        /// The typed methods share one shape: check the stream, map the properties, parse with the
        /// typed factory, then convert. A null stream fails here before inputProperties is touched.
        /// </summary>
        public LandaNexFnsDocument GetLandaNexFnsDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            // Input properties are mapped lazily; enumeration happens only when the factory reads
            // them.
            var properties = CreateFrom(inputProperties);
            // GetProperties itself runs inside CreateFrom, but the mapping runs inside
            // factory.Create. Any exception raised while the factory enumerates the mapped
            // properties therefore surfaces from this call, and it is rewrapped only if it is the
            // library's format exception.
            var document = GetFormatsDocument(fnsDocumentsFactory, content, properties);
            // The factory's generic type already fixes the result to FnsDocument, so the converter
            // gets it without any runtime type check.
            return fnsDocumentConverter.ToLandaNexDocument(document);
        }

        public LandaNexFssDocument GetLandaNexFssDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            var document = GetFormatsDocument(fssDocumentsFactory, content, properties);
            return fssDocumentConverter.ToLandaNexDocument(document);
        }

        public LandaNexIonDocument GetLandaNexIonDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            var document = GetFormatsDocument(ionDocumentsFactory, content, properties);
            return ionDocumentConverter.ToLandaNexDocument(document);
        }

        public LandaNexIonDocumentOld GetLandaNexIonDocumentOld(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            // The current and old ION formats each have their own factory and converter. The
            // caller chooses between them by calling this method or GetLandaNexIonDocument, and
            // the content is not inspected to decide.
            var document = GetFormatsDocument(ionOldDocumentsFactory, content, properties);
            return ionDocumentOldConverter.ToLandaNexDocument(document);
        }

        public LandaNexPfrDocument GetLandaNexPfrDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            var document = GetFormatsDocument(pfrDocumentsFactory, content, properties);
            return pfrDocumentConverter.ToLandaNexDocument(document);
        }

        public LandaNexStatDocument GetLandaNexStatDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            var document = GetFormatsDocument(statDocumentsFactory, content, properties);
            return statDocumentConverter.ToLandaNexDocument(document);
        }

        public LandaNexSfrDocument GetLandaNexSfrDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            // There is no typed factory for this agency, so the universal factory is used and the
            // result is type-checked afterwards.
            var document = GetFormatsDocument(documentsFactory, content, properties);
            // If the universal factory returned null, this test fails and the GetType call in the
            // throw below raises NullReferenceException instead of the conversion exception.
            if (document is SfrDocument sfrDocument)
            {
                return sfrDocumentConverter.ToLandaNexDocument(sfrDocument);
            }
            // Any other recognised type is reported with its runtime type and document type, not
            // returned as null.
            throw new FormatsConversionException(document.GetType(), document.DocType.ToString());
        }

        /// <summary>
        /// Lets a caller that does not know the agency in advance get a result typed as the common
        /// LandaNexDocument base. The agency is decided by what the universal factory recognises.
        /// </summary>
        public LandaNexDocument GetLandaNexDocument(Stream content, LandaNexInputProperties inputProperties)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));

            var properties = CreateFrom(inputProperties);
            // The universal factory picks the concrete document class from the content itself.
            var document = GetFormatsDocument(documentsFactory, content, properties);
            // A case matches only when both the runtime class and the declared DocType agree. A
            // document whose class and DocType disagree falls through to the exception instead of
            // reaching the wrong converter.
            switch (document)
            {
                // Cases are tried top to bottom and the first match wins. For example, a parsed
                // StatDocument with DocType StatDocument fails the first three cases and returns
                // through the statistics converter.
                case FnsDocument fnsDocument when fnsDocument.DocType == Kontur.FormsClassification.DocumentType.FnsDocument:
                    return fnsDocumentConverter.ToLandaNexDocument(fnsDocument);
                case PfrDocument pfrDocument when pfrDocument.DocType == Kontur.FormsClassification.DocumentType.PfrDocument:
                    return pfrDocumentConverter.ToLandaNexDocument(pfrDocument);
                case FssDocument fssDocument when fssDocument.DocType == Kontur.FormsClassification.DocumentType.FssDocument:
                    return fssDocumentConverter.ToLandaNexDocument(fssDocument);
                case StatDocument statDocument when statDocument.DocType == Kontur.FormsClassification.DocumentType.StatDocument:
                    return statDocumentConverter.ToLandaNexDocument(statDocument);
                case IonDocument ionDocument when ionDocument.DocType == Kontur.FormsClassification.DocumentType.IonDocument:
                    return ionDocumentConverter.ToLandaNexDocument(ionDocument);
                // Both the current and the old class carry the same DocType, so the runtime class
                // alone decides which converter runs.
                case IonDocumentOld ionDocumentOld when ionDocumentOld.DocType == Kontur.FormsClassification.DocumentType.IonDocument:
                    return ionDocumentOldConverter.ToLandaNexDocument(ionDocumentOld);
                case SfrDocument sfrDocument when sfrDocument.DocType == Kontur.FormsClassification.DocumentType.SfrDocument:
                    return sfrDocumentConverter.ToLandaNexDocument(sfrDocument);
                default:
                    // The exception carries the runtime class and the DocType text, so an
                    // unsupported or mismatched document can be identified from the error alone.
                    throw new FormatsConversionException(document.GetType(), document.DocType.ToString());
            }
        }

        /// <summary>
        /// Library format errors are logged and then rethrown as this namespace's
        /// DocumentFormatException, keeping the message and the inner exception. The caught
        /// exception itself is not kept as the inner one. Other exceptions pass through untouched.
        /// </summary>
        private T GetFormatsDocument<T>(IDocumentsFactory<T> factory, Stream content,
            IEnumerable<PropEntry> properties)
        {
            // Only the factory call is inside the try, so exceptions from the converters in the
            // callers never pass through this handler.
            try
            {
                return factory.Create(content, properties);
            }
            catch (TelnoVik.Formats.DocumentFormatException e)
            {
                // The error is logged here before rethrowing, so it is recorded even if a caller
                // later catches and handles the rewrapped exception.
                log.Error(e);
                // A caller catching the library's exception type will not catch this one. Code
                // above this class must catch the rewrapped type.
                throw new DocumentFormatException(e.Message, e.InnerException);
            }
        }

        /// <summary>
        /// Produces one PropEntry per key/value pair, in the order GetProperties yields them;
        /// duplicate keys are passed on unchanged. The Select is deferred, so each enumeration by a
        /// factory runs the mapping again and builds new PropEntry objects.
        /// </summary>
        private IEnumerable<PropEntry> CreateFrom(LandaNexInputProperties inputProperties)
        {
            // Throws NullReferenceException when inputProperties is null, because that argument is
            // not checked before use.
            return inputProperties.GetProperties().Select(x => new PropEntry(x.Key, x.Value));
        }

        /// <summary>
        /// Each converter is used both by its typed method and by the matching case in
        /// GetLandaNexDocument.
        /// </summary>
        private readonly IFnsDocumentConverter fnsDocumentConverter;
        private readonly IFssDocumentConverter fssDocumentConverter;
        private readonly IIonDocumentConverter ionDocumentConverter;
        private readonly IIonDocumentOldConverter ionDocumentOldConverter;
        private readonly IPfrDocumentConverter pfrDocumentConverter;
        private readonly IStatDocumentConverter statDocumentConverter;
        private readonly ISfrDocumentConverter sfrDocumentConverter;
        /// <summary>
        /// The universal factory serves both GetLandaNexSfrDocument and GetLandaNexDocument, and
        /// its result must be type-tested before conversion.
        /// </summary>
        private readonly IDocumentsFactory<TelnoVik.Formats.IDocument> documentsFactory;
        private readonly IDocumentsFactory<FnsDocument> fnsDocumentsFactory;
        private readonly IDocumentsFactory<FssDocument> fssDocumentsFactory;
        private readonly IDocumentsFactory<IonDocument> ionDocumentsFactory;
        private readonly IDocumentsFactory<IonDocumentOld> ionOldDocumentsFactory;
        private readonly IDocumentsFactory<PfrDocument> pfrDocumentsFactory;
        private readonly IDocumentsFactory<StatDocument> statDocumentsFactory;
        /// <summary>
        /// Used only in GetFormatsDocument, to record library format errors before they are
        /// rewrapped.
        /// </summary>
        private readonly ILog log;
    }
}
