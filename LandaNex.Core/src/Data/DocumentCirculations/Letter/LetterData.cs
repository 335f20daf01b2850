/*
 * Immutable set of inputs for a new letter: recipient, optional parent circulation id, topic,
 * body, optional attachments and the account organization. The constructor rejects null for the
 * four required values and stores all six as given. Subclasses add their own fields on top of
 * these.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterData : ILetterData
    {
        public LetterData(
            [NotNull] LetterContact recipient, [CanBeNull] Guid? parentLetterDCId,
            [NotNull] string topic, [NotNull] string content,
            [CanBeNull] IFileDocumentProxy[] attachments, [NotNull] IOrganization accountOrganization)
        {
            // The checks run in this order, so when several arguments are null the exception names
            // recipient first, then accountOrganization, topic and content. An empty topic or body
            // passes.
            if(recipient == null)
                throw new ArgumentNullException("recipient");
            if(accountOrganization == null)
                throw new ArgumentNullException("accountOrganization");
            if(topic == null)
                throw new ArgumentNullException("topic");
            if(content == null)
                throw new ArgumentNullException("content");
            Recipient = recipient;
            ParentLetterDCId = parentLetterDCId;
            Topic = topic;
            Content = content;
            Attachments = attachments;
            AccountOrganization = accountOrganization;
        }

        public string Topic { get; private set; }

        public Guid? ParentLetterDCId { get; private set; }

        public string Content { get; private set; }

        public IFileDocumentProxy[] Attachments { get; private set; }

        public LetterContact Recipient { get; private set; }

        public IOrganization AccountOrganization { get; private set; }
    }
}
