/*
 * Builds an IDocument from content and properties through one of two owned factories, a local
 * flash one and a legacy one, picked by mode. Flash mode prefers the flash result. Transition mode
 * compares both results with DocumentEqualHelper.FuzzyEqual and logs a mismatch as a JSON dump.
 * Both modes pass the same stream and one materialized property list to each factory. Static
 * helpers decide whether a gfv is a representation form and whether a signer code marks a
 * representative.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;
using Kontur.FormsClassification.Trash;

using Newtonsoft.Json;

using Vostok.Logging.Abstractions;

namespace TelnoVik.Formats
{
    public class DocumentsFactory
    {
        private readonly LocalFlashDocumentsFactory localFlashDocumentsFactory;
        private readonly LegacyFormatsDocumentsFactory legacyFormatsDocumentsFactory;

        public DocumentsFactory(IClassificationProvider classificationProvider)
        {
            localFlashDocumentsFactory = new LocalFlashDocumentsFactory(classificationProvider);
            legacyFormatsDocumentsFactory = new LegacyFormatsDocumentsFactory(classificationProvider);
        }

        /// <summary>
        /// Flash tries the flash collector and quietly falls back to legacy on null or exception.
        /// Transition always returns the legacy result and only logs differences. Any other mode
        /// throws.
        /// </summary>
        public IDocument Create(
            Stream content,
            IEnumerable<PropEntry> inputProperties = null,
            string scenarioName = null,
            DocumentsFactoryMode mode = DocumentsFactoryMode.LegacyFormats,
            ILog log = null,
            string propertiesScenario = null)
        {
            // The input is enumerated once, so both collectors see the same entries. A null input
            // stays null.
            var propEntries = inputProperties?.ToList();
            if (mode == DocumentsFactoryMode.Flash)
            {
                IDocument flashDoc = null;
                try
                {
                    flashDoc = FlashCollect(content, propEntries, scenarioName, propertiesScenario);
                }
                catch
                {
                    // ignored
                }

                if (flashDoc != null)
                {
                    log?.Info("Local Flash collect");
                    return flashDoc;
                }
                log?.Info("Legacy Formats collect");
                return LegacyCollect(content, propEntries, scenarioName);
            }
            if (mode == DocumentsFactoryMode.Transition)
            {
                //NOTE: Использовать только на тестовом стенде!
                var legacyDocument = LegacyCollect(content, propEntries, scenarioName);
                try
                {
                    var flashDocument = FlashCollect(content, propEntries, scenarioName, propertiesScenario);
                    // A null flash result skips the comparison. A null legacy document makes
                    // FuzzyEqual throw on GetType, which the catch logs as a warning.
                    if (flashDocument != null)
                        if (!DocumentEqualHelper.FuzzyEqual(legacyDocument, flashDocument))
                            LogDifferentDocuments(legacyDocument, flashDocument, log);
                }
                catch (Exception ex)
                {
                    log?.Warn($"Different documents. Exception: {ex}");
                }

                log?.Info("Legacy Formats collect");
                return legacyDocument;
            }
            if (mode == DocumentsFactoryMode.LegacyFormats)
            {
                var legacyDocument = LegacyCollect(content, propEntries, scenarioName);
                log?.Info("Legacy Formats collect");
                return legacyDocument;
            }

            throw new NotSupportedException($"Mode ('{mode}') is not valid.");
        }

        private IDocument FlashCollect(Stream content, IEnumerable<PropEntry> propEntries, string scenarioName, string propertiesScenario)
        {
            return localFlashDocumentsFactory.Create(content, propEntries, scenarioName, propertiesScenario);
        }

        private IDocument LegacyCollect(Stream content, IEnumerable<PropEntry> propEntries, string scenarioName)
        {
            return legacyFormatsDocumentsFactory.Create(content, propEntries, scenarioName);
        }

        private void LogDifferentDocuments(IDocument legacyDocument, IDocument flashDocument, ILog log)
        {
            try
            {
                // Serialization errors are caught so logging the difference never fails the
                // transition path.
                log?.Warn("Different documents. LegacyFormats:'" + JsonConvert.SerializeObject(legacyDocument) + "', Flash:'" + JsonConvert.SerializeObject(flashDocument) + "'");
            }
            catch (Exception ex)
            {
                log?.Warn($"Different documents. Exception: {ex}");
            }
        }

        /// <summary>
        /// True only for representation forms that fall into none of the three "like" subgroups.
        /// </summary>
        public static bool IsRepresentationNormal(IClassificationTrash classificationTrash, int gfv)
        {
            return classificationTrash.IsRepresentation(gfv)
                   && !classificationTrash.IsRepresentationLikeNormal(gfv)
                   && !classificationTrash.IsRepresentationLike_109500(gfv)
                   && !classificationTrash.IsRepresentationLike_113600(gfv);
        }

        /// <summary>
        /// The four lines are separate alternatives joined by ||. Code "2" is refused for
        /// 113600-like and tax-secret-like forms. Example: a group 2 form with "5" gives true.
        /// </summary>
        public static bool FormWithRepresentative(IClassificationTrash classificationTrash, int gfv, string prPodp)
        {
            // Whether the signer code means a representative depends on the form group: "2" for
            // most forms; "4" or "5" for group 2 or normal representation; "4" or "6" for the
            // 109500-like group; "3" for the 113600-like group.
            return prPodp == "2" && !classificationTrash.IsRepresentationLike_113600(gfv) && !classificationTrash.IsRepresentationLike_TaxSecret(gfv)
                   || (IdHelperCore.GetGroupId(gfv) == 2 || IsRepresentationNormal(classificationTrash, gfv)) && (prPodp == "4" || prPodp == "5")
                   || classificationTrash.IsRepresentationLike_109500(gfv) && (prPodp == "4" || prPodp == "6")
                   || classificationTrash.IsRepresentationLike_113600(gfv) && prPodp == "3";
        }
    }
}
