/*
 * Checks a batch of attachments by comparing each file name with the ИдФайл value stored inside
 * that attachment's content. Each attachment is resolved through the injected
 * IFormatsDocumentGetter. Only attachments that come back as a LandaNexFnsDocument are checked;
 * the rest pass without a check. Mismatches are collected across the whole batch and reported
 * together in one AddDocumentErrorException, whose comment text GetComment builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    /// <summary>
    /// Предоставляет механизмы проверки приложений заявки по ТКС 534-го ФНС России
    /// </summary>
    public class Fns534SubmissionAttachmentsFileNameChecker : IFns534SubmissionAttachmentsFileNameChecker
    {
        public Fns534SubmissionAttachmentsFileNameChecker([NotNull] IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException("formatsDocumentGetter");
        }

        public void Check(IEnumerable<IFileDocumentProxy> attachments)
        {
            if (attachments == null)
                throw new ArgumentNullException("attachments");

            var mismatchedFilenames = new List<string>();
            foreach (var attach in attachments)
            {
                string fileName = attach.FileName;
                var doc = formatsDocumentGetter.TryGet(attach) as LandaNexFnsDocument;
                if (doc != null)
                {
                    string hiddenFileName = doc.AdditionalProperties.IdFileKey;
                    // A missing ИдФайл stops the whole check at once with ApplicationException,
                    // even if mismatches were already collected earlier in the loop.
                    if (hiddenFileName == null)
                        throw new ApplicationException("Атрибут ИдФайл не найден в файле приложения '" + fileName + "'");

                    // The test is a case-insensitive prefix match. With ИдФайл "ABC_1", the name
                    // "abc_1.xml" passes and "X_ABC_1.xml" is recorded as a mismatch.
                    if (!fileName.StartsWithIgnoreCase(hiddenFileName))
                        mismatchedFilenames.Add(attach.FileName);
                }
            }
            if (mismatchedFilenames.Any())
                throw new AddDocumentErrorException("Значение атрибута ИдФайл не совпадает с именем документа.", GetComment(mismatchedFilenames), null);
        }

        /// <summary>
        /// Builds one header line, then one bulleted, quoted line per file name, each ended by
        /// AppendLine. Check calls it only when the list is non-empty.
        /// </summary>
        private string GetComment(List<string> mismatchedFileNames)
        {
            var sb = new StringBuilder();
            sb.AppendLine("У этих документов значение атрибута ИдФайл в содержимом документа не совпадает с именем файла без учета расширения:");
            foreach (var fileName in mismatchedFileNames)
                sb.AppendLine("• «" + fileName + "»");
            return sb.ToString();
        }

        private readonly IFormatsDocumentGetter formatsDocumentGetter;
    }
}
