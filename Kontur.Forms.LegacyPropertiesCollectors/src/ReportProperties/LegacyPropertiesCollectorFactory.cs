/*
 * Picks the properties collector for a form version id (gfv) by testing classification predicates
 * from the snapshot's ClassificationTrash in a fixed order and returning the first match. If the
 * factory was built with needBeforePreload, GetCollector wraps that collector in
 * PropertiesCollectorWithBeforePreload. If no check matches, it throws FSDoesntSupportException.
 */
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Exceptions;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Trash;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
    public class LegacyPropertiesCollectorFactory : ILegacyPropertiesCollectorFactory
    {
        /// <summary>
        /// Set once in the constructor; it only decides in GetCollector whether the chosen
        /// collector is wrapped.
        /// </summary>
        private readonly bool needBeforePreload;
        public LegacyPropertiesCollectorFactory(bool needBeforePreload = false)
        {
            this.needBeforePreload = needBeforePreload;
        }

        /// <summary>
        /// presentationType reaches only the preload wrapper; when needBeforePreload is false it
        /// has no effect on the result.
        /// </summary>
        public IHlPropertiesCollector GetCollector(int gfv, IClassificationSnapshot classificationSnapshot, LegacyPresentationType presentationType = LegacyPresentationType.InnerFuf)
        {
            IHlPropertiesCollector collector = GetLegacyPropertiesCollector(gfv, classificationSnapshot);
            IHlPropertiesCollector result = needBeforePreload
                ? new PropertiesCollectorWithBeforePreload(collector,
                        presentationType,
                        classificationSnapshot.ClassificationTrash, gfv)
                : collector;
            return result;
        }

        /// <summary>
        /// The checks run top to bottom and the first true one returns, so their order is part of
        /// the logic. A form that matches several predicates gets the collector of the earliest
        /// one, and reordering lines changes which collector such forms receive.
        /// </summary>
        private static IHlPropertiesCollector GetLegacyPropertiesCollector(int gfv, 
            IClassificationSnapshot classificationSnapshot)
        {
            IClassificationTrash classificationTrash = classificationSnapshot.ClassificationTrash;
            // NDS declarations and 2015 NDS attachments go to NdsPropertiesCollector only when
            // they are not format 3. Format 3 ones fall through to the later format 3 checks.
            if ((classificationTrash.IsNds2015Attachment(gfv) || classificationTrash.IsNdsDeclaration(gfv)) && !classificationTrash.IsFormat3(gfv))
                return new NdsPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsStatForm(gfv))
            {
                // Within stat forms, actual accounting stat forms get F5PropertiesCollector; all
                // other stat forms get StatPropertiesCollector.
                if (classificationTrash.IsBuhStatActualForm(gfv))
                    return new F5PropertiesCollector(gfv, classificationSnapshot);
                return new StatPropertiesCollector(gfv, classificationSnapshot);
            }
            if (classificationTrash.IsNotificationBank(gfv))
                return new NotificationBankPropertiesCollector(gfv, classificationSnapshot);
            // These branches compare the GF part of gfv, taken by IdHelperCore.GetGF, against
            // fixed codes rather than asking a classification predicate.
            if (IdHelperCore.GetGF(gfv) == 111600)
                return new AnswerOnClaimPropertiesCollector(gfv, classificationSnapshot);
            if (IdHelperCore.GetGF(gfv) == 111400)
                return new JournalAccountInvoicePropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsFstForm(gfv))
                return new FstPropertiesCollector(gfv, classificationSnapshot);
            if (IdHelperCore.GetGF(gfv) == 106200)
                return new RequestCUPropertiesCollector(gfv, classificationSnapshot);
            if (IdHelperCore.GetGF(gfv) == 1603500)
                return new DemandPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsRarForm(gfv))
                return new RarPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsAlcForm(gfv))
                return new AlcPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsFssForm(gfv))
                return new FssPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsRepresentationWarrant(gfv))
                return new WarrantPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsAttachmentWithTwoTitles(gfv))
                return new TwoTitlesPropertiesCollector(gfv, classificationSnapshot);
            // Representations reuse F5PropertiesCollector but are caught here, before the format
            // 4, format 5 and format 3 checks below.
            if (classificationTrash.IsRepresentation(gfv))
                return new F5PropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.Is0409192(gfv))
                return new Form0409192PropertiesCollector(gfv, classificationSnapshot);
            // Must stay above the plain IsFormat5 check, or format 5 accounting reports would get
            // F5PropertiesCollector instead.
            if (classificationTrash.IsFormat5(gfv) && classificationTrash.IsBuhOtch(gfv))
                return new BuhOtchPropertiesCollector(gfv, classificationSnapshot);
            // 2-NDFL forms split by variant id. For example, variant 2 gets
            // OldNdfl2PropertiesCollector and variant 3 falls to the next line's
            // Ndfl2PropertiesCollector.
            if (classificationTrash.Is2Ndfl(gfv) && IdHelperCore.GetVariantId(gfv) < 3)
                return new OldNdfl2PropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.Is2Ndfl(gfv))
                return new Ndfl2PropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsFormat4(gfv))
                return new F4PropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsFormat5(gfv))
                return new F5PropertiesCollector(gfv, classificationSnapshot);
            // Checked before IsFormat3 so format 3 forms that also match IsFormat3InFS get the XML
            // collector.
            if (classificationTrash.IsFormat3InFS(gfv))
                return new F3XmlPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsFormat3(gfv))
                return new F3PropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsIonForm(gfv))
                return new IonPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsCustomsForm(gfv))
                return new CustomsPropertiesCollector(gfv, classificationSnapshot);
            if (classificationTrash.IsRpnForm(gfv))
                return new RpnPropertiesCollector(gfv, classificationSnapshot);
            // Reached only when no predicate matched; the exception carries gfv and the snapshot's
            // classification with an empty message.
            throw new FSDoesntSupportException("", gfv, classificationSnapshot.Classification);
        }
    }
}
