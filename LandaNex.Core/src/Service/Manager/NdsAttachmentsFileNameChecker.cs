/*
 * Checks that each NDS attachment's file name matches the file id written inside its content, and
 * rejects the whole set if any of them do not. Every attachment of an NDS type is parsed, and
 * mismatches are collected by the type's description. After the loop one error is thrown: a
 * specific message for one mismatch, or a listed message for several. Attachments of other types
 * are not examined.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.AddDocumentWrapping;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class NdsAttachmentsFileNameChecker : INdsAttachmentsFileNameChecker
    {
        private readonly IFnsDocumentParser fnsDocumentParser;

        public NdsAttachmentsFileNameChecker(IFnsDocumentParser fnsDocumentParser)
        {
            this.fnsDocumentParser = fnsDocumentParser;
        }

        public void Check(IEnumerable<KeyValuePair<ReportAttachmentType, IFileDocumentProxy>> attachs)
        {
            IDictionary<string, string> wrongDocs = new Dictionary<string, string>();
            foreach (var attach in attachs)
            {
                var attachType = attach.Key;
                var attachContent = attach.Value;
                if (attachType.IsNdsAttachment())
                {
                    // A missing id becomes an empty string, so any file with a non-empty base name
                    // counts as a mismatch.
                    var rightFileName = fnsDocumentParser.GetIdFile(attachContent.Data) ?? "";
                    // Only the last extension is dropped and case is ignored. For example, file
                    // "a_B.xml" with id "A_b" passes, while "a_B.v2.xml" compares "a_B.v2" and
                    // fails.
                    if (!String.Equals(Path.GetFileNameWithoutExtension(attachContent.FileName), rightFileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var docName = EnumDescriptor.GetEnumDescription(attachType);
                        // Two mismatched attachments with the same description make Add throw
                        // ArgumentException before the document error is raised.
                        wrongDocs.Add(docName, attachContent.FileName);
                    }
                }
            }

            // With no mismatches, neither branch runs and the method returns normally.
            if (wrongDocs.Count == 1)
            {
                var wrongDoc = wrongDocs.First();
                throw new AddDocumentErrorException(
                    "Значение атрибута ИдФайл не совпадает с именем документа.",
                    $"У документа «{wrongDoc.Key}» с именем файла «{wrongDoc.Value}» значение атрибута ИдФайл в содержимом документа не совпадает с именем файла без учета расширения. Отредактируйте документ.",
                    null
                    );
            }

            if (wrongDocs.Count > 1)
            {
                var nandDocsInfo = new StringBuilder();
                nandDocsInfo.AppendLine("У этих документов значение атрибута ИдФайл в содержимом документа не совпадает с именем файла без учета расширения:");
                foreach (var doc in wrongDocs)
                {
                    nandDocsInfo.AppendLine($"• «{doc.Key}» с именем «{doc.Value}»");
                }

                nandDocsInfo.Append("Отредактируйте документы.");

                throw new AddDocumentErrorException(
                    "Значение атрибута ИдФайл не совпадает с именем документа.",
                    nandDocsInfo.ToString(),
                    null);
            }
        }
    }
}
