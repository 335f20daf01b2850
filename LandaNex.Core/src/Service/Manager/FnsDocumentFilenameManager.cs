/*
 * Records the file names of documents sent to the tax inspection and checks a report and its
 * attachments against names already recorded. SaveFilename writes a new FnsDocumentFilename record
 * through hibernateService. Every lookup goes through filenameQueryManager instead.
 * ValidateFilenames collects the names that are already known as pairs of a display label and a
 * file name, then formats those pairs into an AddDocumentErrorException. The exception's wording
 * is singular for one clash and a bulleted list for several.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class FnsDocumentFilenameManager : IFnsDocumentFilenameManager
    {
        /// <summary>
        /// Used only for writing in SaveFilename; all existence checks go through
        /// filenameQueryManager.
        /// </summary>
        private readonly INHibernateService hibernateService;
        private readonly IFnsDocumentFilenameQueryManager filenameQueryManager;

        public FnsDocumentFilenameManager(INHibernateService hibernateService, IFnsDocumentFilenameQueryManager filenameQueryManager)
        {
            this.hibernateService = hibernateService;
            this.filenameQueryManager = filenameQueryManager;
        }

        /// <summary>
        /// Stores the name after ToFormattedFilename, keyed by document.Id; nothing here checks
        /// whether a record for that document or name already exists.
        /// </summary>
        public void SaveFilename([NotNull] IDocument document)
        {
            var filename = document.FileName;
            // Both null and "" are rejected before any record is created.
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("Имя файла сохраняемого документа не должно быть пустым");
            }
            var fnsDocumentFilename = new FnsDocumentFilename(document.Id, filename.ToFormattedFilename());
            hibernateService.Save(fnsDocumentFilename);
        }

        /// <summary>
        /// Checks only against recorded report names, not attachment names.
        /// </summary>
        public bool Contains([NotNull] string filename)
        {
            return filenameQueryManager.ContainsReportFilename(filename);
        }

        /// <summary>
        /// Returns normally when nothing clashes. Otherwise it throws with a short caption, a
        /// detailed text and HelpLink set to the same help topic in both branches, so callers must
        /// treat it as the failure path. For example, a known report name plus one known attachment
        /// gives a count of 2 and takes the list branch.
        /// </summary>
        public void ValidateFilenames([NotNull] string reportFilename, [CanBeNull] List<LandaNexTuple<ReportAttachmentType, string>> attachments)
        {
            var existingDocumentFilenames = this.GetExistingDocumentFilenames(reportFilename, attachments);
            if (existingDocumentFilenames.Count == 0)
            {
                return;
            }
            if (existingDocumentFilenames.Count == 1)
            {
                throw new AddDocumentErrorException(
                    "Документ с таким именем уже отправлялся в инспекцию.",
                    "Документ " + this.GetFormattedDocumentDescription(existingDocumentFilenames[0]) +
                    " уже отправлялся в инспекцию. Имена документов, отправляемых в инспекцию ФНС, должны быть уникальными. Отредактируйте документ в соответствии с данным требованием.",
                    null)
                    {HelpLink = HelpTopics.WWW_NotUniqueFnsFilenames};
            }
            throw new AddDocumentErrorException(
                "Документы с такими именами уже отправлялись в инспекцию.",
                "Уже отправлялись в инспекцию:\n" + this.GetFormattedDocumentsDescription(existingDocumentFilenames) +
                "\nИмена документов, отправляемых в инспекцию ФНС, должны быть уникальными. Отредактируйте документы в соответствии с данным требованием.",
                null)
                {HelpLink = HelpTopics.WWW_NotUniqueFnsFilenames};
        }

        /// <summary>
        /// The report comes first under a fixed caption. Attachments are checked only when the list
        /// is non-null and non-empty, so null and empty attachment lists cost no second query.
        /// </summary>
        private List<DocumentFilenamePair> GetExistingDocumentFilenames(string reportFilename, List<LandaNexTuple<ReportAttachmentType, string>> attachments)
        {
            var existingDocumentFilenames = new List<DocumentFilenamePair>();
            if (filenameQueryManager.ContainsReportFilename(reportFilename))
            {
                existingDocumentFilenames.Add(new DocumentFilenamePair("Отчет", reportFilename));
            }
            if (attachments != null && attachments.Count > 0)
            {
                // Only the names (Item2) are sent, in one batch query; the types are recovered
                // afterwards.
                var existingAttachmentFilenames = filenameQueryManager.GetExistingAttachmentFilenames(attachments.Select(att => att.Item2).ToArray());
                existingDocumentFilenames.AddRange
                    (existingAttachmentFilenames.Select
                         (filename =>
                          {
                              // Maps each returned name back to its attachment with a
                              // case-insensitive comparison to get the label. If two attachments
                              // share a name, the first wins. If none matches, the label of
                              // ReportAttachmentType.Unknown is used.
                              var attachment = attachments.FirstOrDefault(att => filename.EqualsIgnoreCase(att.Item2));
                              return new DocumentFilenamePair(EnumDescriptor.GetEnumDescription(attachment == null ? ReportAttachmentType.Unknown : attachment.Item1), filename);
                          }));
            }
            return existingDocumentFilenames;
        }

        private string GetFormattedDocumentDescription([NotNull] DocumentFilenamePair documentFilenamePair)
        {
            return "«" + documentFilenamePair.DocumentName + "» с именем «" + documentFilenamePair.FileName + "»";
        }

        private string GetFormattedDocumentsDescription([NotNull] IEnumerable<DocumentFilenamePair> documentFilenamePairs)
        {
            // Distinct runs on the finished bullet lines, so two attachments with the same type
            // and the same name appear once. The lines are joined with "\n".
            return String.Join("\n", documentFilenamePairs.Select(dp => "• " + GetFormattedDocumentDescription(dp)).Distinct().ToArray());
        }

        /// <summary>
        /// Gives readable names to the tuple slots: Item1 is the display label and Item2 is the
        /// file name.
        /// </summary>
        private class DocumentFilenamePair : LandaNexTuple<string, string>
        {
            public DocumentFilenamePair(string documentName, string fileName)
                : base(documentName, fileName)
            {
            }

            public string DocumentName => this.Item1;
            public string FileName => this.Item2;
        }
    }
}
