/*
 * Checks a report submission before it is added and signals any violation by throwing an
 * AddDocumentException whose message and comment are shown to the user. CheckPackageSize compares
 * the combined file size against a limit read from settings. CheckReportFilesGroupProblems turns
 * the problems already recorded on a ReportFilesGroup into one exception. GetException picks the
 * exception for that problem, and GetMissingAttachmentsDescription builds the list of files that
 * must be added together with the report.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class FnsReportConstraintsChecker : IFnsReportConstraintsChecker
    {
        /// <summary>
        /// Takes the settings from the shared LandaNexCoreSettingsProvider instance; the other
        /// constructor lets a caller pass its own settings.
        /// </summary>
        public FnsReportConstraintsChecker()
            : this(LandaNexCoreSettingsProvider.Instance.Settings)
        {
        }

        public FnsReportConstraintsChecker(IKELiteCoreSettings settings)
        {
            this.settings = settings;
        }

        public void CheckPackageSize(FnsDCCreationParams fnsDCCreationParams)
        {
            // A missing warrant counts as size 0, so the check also works for packages sent
            // without one.
            var warrantSize = fnsDCCreationParams.Warrant?.Size ?? 0;
            // Example: attachments of 10 and 5, a document of 8 and no warrant give 23, which
            // passes a limit of 25; 26 would throw. A total equal to the limit still passes, and
            // no attachments add 0.
            if(fnsDCCreationParams.Attachments.Sum(a => a.Value.Size) + fnsDCCreationParams.Document.Size + warrantSize > settings.FnsReportMaxPackageSize)
                throw new AddDocumentErrorException(packageSizeLimitMessage, packageSizeLimitComment, null);
        }

        public void CheckReportFilesGroupProblems(ReportFilesGroup filesGroup)
        {
            // A null group or one with IsOK set means there is nothing to report, so the method
            // returns without throwing.
            if(filesGroup == null || filesGroup.IsOK)
                return;

            // Only one exception is thrown even when several problems exist: the problem type with
            // the smallest enum value is chosen. If IsOK is false but Problems is empty, Min on
            // the empty sequence throws InvalidOperationException.
            var actualProblemType = filesGroup.Problems.Min(p => p.ProblemType);
            var exception = GetException(filesGroup, actualProblemType);
            // Every exception from this path carries the same help topic link, whatever the
            // problem type.
            exception.HelpLink = HelpTopics.WWW_FnsReportAttachmentsErrors;
            throw exception;
        }

        private static AddDocumentException GetException(ReportFilesGroup filesGroup, ReportFilesProblemType actualProblemType)
        {
            // MissingNdsReport uses the shared factory method, and only MissingAttachment builds
            // its comment from the group's contents.
            switch(actualProblemType)
            {
            case ReportFilesProblemType.UnknownFile:
                return new AddDocumentErrorException(unknownFileMessage, unknownFileComment, null);
            case ReportFilesProblemType.MissingNdsReport:
                return AddDocumentErrorException.ReportNotFoundException();
            case ReportFilesProblemType.MissingAttachment:
                return new AddDocumentErrorException(missingAttachmentMessage, GetMissingAttachmentsDescription(filesGroup), null);
            case ReportFilesProblemType.DuplicateAttachment:
                return new AddDocumentErrorException(duplicateAttachmentMessage, duplicateAttachmentComment, null);
            default:
                return new AddDocumentErrorException("Неизвестная ошибка при проверке файлов");
            }
        }

        [NotNull]
        private static string GetMissingAttachmentsDescription([NotNull] ReportFilesGroup filesGroup)
        {
            // The comment lists two sources: the attachments recorded as missing, and every
            // attachment already in the group.
            var lostAttachments = new List<KeyValuePair<ReportAttachmentType, string>>();
            var missingAttachmentNames = filesGroup.Problems
                                                   .Where(pr => pr.ProblemType == ReportFilesProblemType.MissingAttachment)
                                                   .Select(pr => new KeyValuePair<ReportAttachmentType, string>(pr.AttachmentType, pr.Filename));
            var invalidAttachmentNames = filesGroup.Attachments
                                                      .Select(att => new KeyValuePair<ReportAttachmentType, string>(att.Key, att.Value == null ? string.Empty : att.Value.Name))
                                                      .Distinct();
            lostAttachments.AddRange(missingAttachmentNames);
            lostAttachments.AddRange(invalidAttachmentNames);
            // Lines are sorted by attachment type. OrderBy is stable, so within one type the
            // missing entries come before the group's own attachments.
            var lines = lostAttachments.OrderBy(att => att.Key)
                                       .Select(att => string.Format(missingAttachmentFormat, att.Key.GetEnumDescription(), att.Value)).ToArray();
            return string.Format(missingAttachmentCommentFormat, string.Join("\n", lines));
        }

        private readonly IKELiteCoreSettings settings;

        /// <summary>
        /// The limit in these texts is fixed wording and is not taken from
        /// settings.FnsReportMaxPackageSize.
        /// </summary>
        private const string packageSizeLimitMessage = "Превышено ограничение в 25 Мбайт на размер документооборота.";

        private const string packageSizeLimitComment = "Суммарный размер файлов, отправляемых в ФНС, не должен превышать 25 Мбайт." +
                                                       " Вам необходимо сформировать новый комплект документов" +
                                                       " в соответствии с установленным ограничением.";

        private const string unknownFileMessage = "Неизвестный тип файла.";
        private const string unknownFileComment = "Если это приложение к отчету, то добавьте его вместе с отчетом.";
        private const string missingAttachmentMessage = "Не найдены приложения к этому отчету.";
        private const string missingAttachmentCommentFormat = "Добавьте этот отчет вместе с приложениями:\n{0}";
        private const string missingAttachmentFormat = "• «{0}» с именем «{1}»";
        private const string duplicateAttachmentMessage = "Найдено несколько одинаковых приложений к этому отчету.";
        private const string duplicateAttachmentComment = "Добавьте этот отчет без лишних копий приложений.";
    }
}
