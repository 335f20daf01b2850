/*
 * Keeps the converters and the classification provider that a LandaNexDocumentsCreator needs,
 * rejecting nulls at construction. Each Create call builds seven fresh document factories from the
 * same provider. It then hands those factories, the seven converters and one static logger to a
 * new creator. The SFR converter has no matching factory here and is passed through on its own.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class LandaNexDocumentsCreatorFactory : IKELiteDocumentsCreatorFactory
    {
        /// <summary>
        /// All eight arguments are required; the checks run in parameter order, so the exception
        /// names only the first null one found.
        /// </summary>
        public LandaNexDocumentsCreatorFactory(
            [NotNull] IFnsDocumentConverter fnsDocumentConverter,
            [NotNull] IFssDocumentConverter fssDocumentConverter,
            [NotNull] IIonDocumentConverter ionDocumentConverter,
            [NotNull] IIonDocumentOldConverter ionDocumentOldConverter,
            [NotNull] IPfrDocumentConverter pfrDocumentConverter,
            [NotNull] IStatDocumentConverter statDocumentConverter,
            [NotNull] ISfrDocumentConverter sfrDocumentConverter,
            [NotNull] Kontur.FormsClassification.Core.IClassificationProvider classificationProvider)
        {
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

            if (classificationProvider == null)
                throw new ArgumentNullException(nameof(classificationProvider));

            this.fnsDocumentConverter = fnsDocumentConverter;
            this.fssDocumentConverter = fssDocumentConverter;
            this.ionDocumentConverter = ionDocumentConverter;
            this.ionDocumentOldConverter = ionDocumentOldConverter;
            this.pfrDocumentConverter = pfrDocumentConverter;
            this.statDocumentConverter = statDocumentConverter;
            this.sfrDocumentConverter = sfrDocumentConverter;
            this.classificationProvider = classificationProvider;
        }

        /// <summary>
        /// Nothing is cached: every call makes new factories and fixer arrays. Creators from
        /// separate calls therefore share only the converters, the provider and the logger.
        /// </summary>
        public IKELiteDocumentsCreator Create()
        {
            // Every factory gets the same provider, so all document kinds are classified the same
            // way.
            var documentsFactory = DocumentsFactoryCreator.Get(classificationProvider);

            var fnsDocumentsFactory = FnsDocumentsFactoryCreator.Get(classificationProvider);

            var fssDocumentsFactory = FssDocumentsFactoryCreator.Get(classificationProvider);

            var ionDocumentsFactory = IonDocumentsFactoryCreator.Get(classificationProvider);

            var ionOldDocumentsFactory = IonDocumentsOldFactoryCreator.Get(classificationProvider);

            var pfrDocumentsFactory = PfrDocumentsFactoryCreator.Get(classificationProvider);

            var statDocumentsFactory = StatDocumentsFactoryCreator.Get(classificationProvider);

            // Order must match the creator's constructor: the seven converters, then the general
            // factory, then the six typed factories, then the log.
            return new LandaNexDocumentsCreator(
                fnsDocumentConverter,
                fssDocumentConverter,
                ionDocumentConverter,
                ionDocumentOldConverter,
                pfrDocumentConverter,
                statDocumentConverter,
                sfrDocumentConverter,
                documentsFactory,
                fnsDocumentsFactory,
                fssDocumentsFactory,
                ionDocumentsFactory,
                ionOldDocumentsFactory,
                pfrDocumentsFactory,
                statDocumentsFactory,
                LandaNexDocumentsCreatorFactory.log);
        }

        private readonly IFnsDocumentConverter fnsDocumentConverter;
        private readonly IFssDocumentConverter fssDocumentConverter;
        private readonly IIonDocumentConverter ionDocumentConverter;
        private readonly IIonDocumentOldConverter ionDocumentOldConverter;
        private readonly IPfrDocumentConverter pfrDocumentConverter;
        private readonly IStatDocumentConverter statDocumentConverter;
        private readonly ISfrDocumentConverter sfrDocumentConverter;
        /// <summary>
        /// Used only inside Create to build the factories; the creator never receives it directly.
        /// </summary>
        private readonly Kontur.FormsClassification.Core.IClassificationProvider classificationProvider;

        /// <summary>
        /// Static, so every instance, and every creator it builds, logs through the single logger
        /// named FilesAnalyzer.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("FilesAnalyzer");
    }
}
