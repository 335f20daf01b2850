/*
 * Answers classification questions about tax documents: which LandaNexForm matches a gfv, a
 * document or raw content, and whether an Fns document is on the deny lists. It also reports which
 * Ion request format a form uses and whether something is an Nds 2015 attachment. Form lookups go
 * to the injected form getter, and the attachment test goes to the gfv resolver. This class adds
 * only the deny-list checks and the Ion format rule on top.
 */
using System;
using System.IO;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class FormsClassification : IFormsClassification
    {
        [NotNull] private readonly IKELiteFormGetter landaNexFormGetter;
        private readonly IGfvResolver gfvResolver;
        /// <summary>
        /// Ion forms with FormatId 2 and a VariantId of at least this value count as Actual.
        /// </summary>
        private const int ActualIonFormat = 3;

        public FormsClassification(
            [NotNull] IKELiteFormGetter landaNexFormGetter,
            [NotNull] IGfvResolver gfvResolver)
        {
            this.landaNexFormGetter = landaNexFormGetter ?? throw new ArgumentNullException(nameof(landaNexFormGetter));
            this.gfvResolver = gfvResolver ?? throw new ArgumentNullException(nameof(gfvResolver));
        }

        /// <summary>
        /// This calls GetFormForGFV directly, so the "00"-suffix routing of
        /// LandaNexFormGetter.GetForm(int) is not applied here.
        /// </summary>
        public LandaNexForm GetForm(int gfv)
        {
            return landaNexFormGetter.GetFormForGFV(gfv);
        }

        public LandaNexForm GetForm(LandaNexDocument document)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));
            return GetForm(document.Gfv);
        }

        /// <summary>
        /// Returns true if either the Knd is denied (exact match) or the InfType is denied
        /// (case-insensitive).
        /// </summary>
        public bool IsDeniedFnsForm(LandaNexFnsDocument fnsDocument)
        {
            return IsDeniedFnsFormKnd(fnsDocument.Knd) || IsDeniedFnsFormInfType(fnsDocument.InfType);
        }

        public IonRequestFormat GetIonRequestFormat(LandaNexIonDocument ionDocument)
        {
            return GetIonRequestFormat(GetForm(ionDocument));
        }

        /// <summary>
        /// For example, FormatId 1 gives VeryOld whatever the variant; FormatId 2 with VariantId 2
        /// gives Old; FormatId 2 with VariantId 3 or higher gives Actual.
        /// </summary>
        public IonRequestFormat GetIonRequestFormat(LandaNexForm form)
        {
            if (form.FormatId != 2)
                return IonRequestFormat.VeryOld;
            if (form.VariantId < ActualIonFormat)
                return IonRequestFormat.Old;
            return IonRequestFormat.Actual;
        }

        public bool IsNdsAttachment(LandaNexDocument document)
        {
            return IsNdsAttachmentGfv(document.Gfv);
        }

        /// <summary>
        /// Any exception from resolving the content is swallowed and reported as false, leaving
        /// attachmentForm null. The form is handed out only when it is an Nds 2015 attachment.
        /// </summary>
        public bool IsNdsAttachment(Stream content, out LandaNexForm attachmentForm)
        {
            attachmentForm = null;

            LandaNexForm form;
            try
            {
                form = ResolveForm(content);
            }
            catch (Exception)
            {
                return false;
            }

            // The form's Id is passed as the gfv here, whereas IsNdsAttachment(document) passes
            // document.Gfv.
            if (!IsNdsAttachmentGfv(form.Id))
                return false;

            attachmentForm = form;
            return true;
        }

        public LandaNexForm ResolveForm(Stream content)
        {
            return landaNexFormGetter.GetForm(content);
        }

        private bool IsDeniedFnsFormKnd(string knd)
        {
            return FormsClassificationConstants.Knd.DeniedFnsForms.Contains(knd);
        }

        private bool IsDeniedFnsFormInfType(string infType)
        {
            return FormsClassificationConstants.DeniedInfTypes.Any(deniedInfType => deniedInfType.EqualsIgnoreCase(infType));
        }

        private bool IsNdsAttachmentGfv(int gfv)
        {
            return gfvResolver.IsNds2015Attachment(gfv);
        }
    }
}
