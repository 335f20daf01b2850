/*
 * Classifies a submission attachment. A file the formats getter can parse as a LandaNexFnsDocument
 * is reported as formalized along with its form name. Otherwise the file name is matched against a
 * fixed list of prefixes, and anything left over is Unknown.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    public class SubmissionAttachmentTypeDetector : ISubmissionAttachmentTypeDetector
    {
        public SubmissionAttachmentTypeDetector([NotNull] IFormatsDocumentGetter formatsDocumentGetter)
        {
            this.formatsDocumentGetter = formatsDocumentGetter ?? throw new ArgumentNullException(nameof(formatsDocumentGetter));
        }

        public Fns534SubmissionAttachmentType Detect(IDocumentProxy attachment, string filename, out string formName)
        {
            if (attachment == null)
                throw new ArgumentNullException(nameof(attachment));
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));

            // Assigned first, so the out parameter is null on every return except the formalized
            // one.
            formName = null;

            // A null result and a result of another document type both become null through the as
            // cast, which sends the file on to the prefix check.
            var parsedDocument = formatsDocumentGetter.TryGet(attachment) as LandaNexFnsDocument;
            if (parsedDocument != null)
            {
                formName = parsedDocument.GetFormName();
                return Fns534SubmissionAttachmentType.FormalizedWithFormName;
            }

            // Prefixes are checked in list order with StartsWithIgnoreCase, and the first match
            // wins; for example, "2216_report.pdf" fails "2215_" and returns
            // CargoDeclarationAdditionalSheet. None of the current prefixes is a prefix of
            // another, but a shorter one placed earlier would shadow the longer ones.
            foreach (var attachmentTypePair in map)
            {
                if (filename.StartsWithIgnoreCase(attachmentTypePair.Key))
                    return attachmentTypePair.Value;
            }

            return Fns534SubmissionAttachmentType.Unknown;
        }


        private readonly IFormatsDocumentGetter formatsDocumentGetter;

        private readonly IList<KeyValuePair<string, Fns534SubmissionAttachmentType>> map =
            new List<KeyValuePair<string, Fns534SubmissionAttachmentType>>
                {
                    new KeyValuePair<string, Fns534SubmissionAttachmentType>("2215_", Fns534SubmissionAttachmentType.CargoDeclaration),
                    new KeyValuePair<string, Fns534SubmissionAttachmentType>("2216_", Fns534SubmissionAttachmentType.CargoDeclarationAdditionalSheet),
                    new KeyValuePair<string, Fns534SubmissionAttachmentType>("NO_BUHPZ", Fns534SubmissionAttachmentType.ExplanatoryNote),
                    new KeyValuePair<string, Fns534SubmissionAttachmentType>("NO_BUHZSHP", Fns534SubmissionAttachmentType.AuditingUnionsStatement),
                    new KeyValuePair<string, Fns534SubmissionAttachmentType>("NO_BUHAZ", Fns534SubmissionAttachmentType.AuditReport)
                };
    }
}
