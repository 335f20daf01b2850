/*
 * Assembles the full set of check documents for an FNS 534 submission circulation by asking three
 * creators in turn: first the message, then the warrant, then the attachments. Their results are
 * collected in that order into one array. Null entries are removed, so a circulation without a
 * warrant still yields a valid list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.RequestCreators.Fns534Submission
{
    public class Fns534SubmissionCheckDocumentsCreator : IFns534SubmissionCheckDocumentsCreator
    {
        public Fns534SubmissionCheckDocumentsCreator([NotNull] IFns534SubmissionMessageCheckDocumentCreator messageCheckDocumentCreator,
                                                     [NotNull] IFns534SubmissionWarrantCheckDocumentCreator warrantCheckDocumentCreator,
                                                     [NotNull] IFns534SubmissionAttachmentsCheckDocumentCreator attachmentsCheckDocumentCreator)
        {
            this.messageCheckDocumentCreator = messageCheckDocumentCreator ?? throw new ArgumentNullException(nameof(messageCheckDocumentCreator));
            this.warrantCheckDocumentCreator = warrantCheckDocumentCreator ?? throw new ArgumentNullException(nameof(warrantCheckDocumentCreator));
            this.attachmentsCheckDocumentCreator = attachmentsCheckDocumentCreator ?? throw new ArgumentNullException(nameof(attachmentsCheckDocumentCreator));
        }

        /// <summary>
        ///     Создает CheckDocumentDTO для Message, Warrant и вложений.
        /// </summary>
        [ItemNotNull]
        public CheckDocumentDTO[] CreateCheckDocuments([NotNull] IFns534SubmissionDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            // Collection initializer calls run in written order, so the message is created before
            // the warrant. The warrant creator's OrDefault call may give null, which stays in the
            // list for now and is dropped below.
            var result = new List<CheckDocumentDTO>
                         {
                             messageCheckDocumentCreator.Create(dc),
                             warrantCheckDocumentCreator.CreateOrDefaultFor(dc)
                         };
            // Attachments are appended after the two single documents. AddRange enumerates the
            // returned sequence exactly once here.
            result.AddRange(attachmentsCheckDocumentCreator.Create(dc));
            // NotNulls removes null entries so the array keeps its ItemNotNull contract. For
            // example, a message, a null warrant and two attachments give three items.
            return result.NotNulls().ToArray();
        }

        private readonly IFns534SubmissionMessageCheckDocumentCreator messageCheckDocumentCreator;
        private readonly IFns534SubmissionWarrantCheckDocumentCreator warrantCheckDocumentCreator;
        private readonly IFns534SubmissionAttachmentsCheckDocumentCreator attachmentsCheckDocumentCreator;
    }
}
