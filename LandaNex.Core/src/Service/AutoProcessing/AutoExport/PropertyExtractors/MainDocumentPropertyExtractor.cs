/*
 * Base for main-document extractors that adds a 'formVersion' getter alongside the subclass
 * registrations. The version comes from the formats document obtained for the document, classified
 * into a form whose properties supply it. The constructor requires both collaborators.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    public abstract class MainDocumentPropertyExtractor<TDocument> : BaseDocumentPropertyExtractor<TDocument> where TDocument : IDocument
    {
        /// <summary>
        /// Returned when no version is available, whether because the form properties hold none or
        /// because a step throws.
        /// </summary>
        private const string UnknownFormVersion = "0.00";

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
        private readonly IFormsClassification formsClassification;

        protected MainDocumentPropertyExtractor([NotNull] IFormatsDocumentGetter formatsDocumentGetter,
                                                [NotNull] IFormsClassification formsClassification)
        {
            // Both collaborators are checked here, so a missing one fails at construction rather
            // than later inside the registered getter.
            if(formatsDocumentGetter == null)
            {
                throw new ArgumentNullException("formatsDocumentGetter");
            }
            if(formsClassification == null)
            {
                throw new ArgumentNullException("formsClassification");
            }
            this.formatsDocumentGetter = formatsDocumentGetter;
            this.formsClassification = formsClassification;

            RegisterDelegate("formVersion", d => GetFormVersion(d));
        }

        private string GetFormVersion([NotNull] IDocument document)
        {
            if(document == null)
            {
                throw new ArgumentNullException("document");
            }
            try
            {
                LandaNexDocument formatsDocument = formatsDocumentGetter.Get(document, false);
                LandaNexForm form = formsClassification.GetForm(formatsDocument);
                // VersForm wins over VerFOtch; if both are null, the result is '0.00'.
                return form.Properties.VersForm ?? form.Properties.VerFOtch ?? UnknownFormVersion;
            }
            catch(Exception)
            {
                // Any exception from getting or classifying the formats document ends here, so a
                // formVersion condition sees '0.00' instead of an error.
                return UnknownFormVersion;
            }
        }
    }
}
