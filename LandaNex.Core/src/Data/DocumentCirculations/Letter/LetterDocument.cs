/*
 * Main letter document of a circulation, holding a topic, an optional category and an optional
 * parent letter id. It is always marked as initial and carries the flag for whether its decrypted
 * content has been sent.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using System.Linq.Expressions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public class LetterDocument : DocumentWithAssignedContentType, ILetterDocument, IHasDecryptedContentSentSign
    {
        /// <summary>
        /// Matches the name of the topic field below. LetterDocumentConstraints looks up the length
        /// constraint under this name on the LetterDocument type.
        /// </summary>
        internal const string _Topic = "topic";

        private readonly string topic;
        [CanBeNull]
        private readonly string category;
        [CanBeNull]
        private readonly Guid? parentLetterId;

        public LetterDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent,
                              string topic, [CanBeNull] string category,
                              [CanBeNull] Guid? parentLetterDCId, ContentType contentType, DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime)
        {
            // The topic is stored as LetterDocumentConstraints.GetTopic returns it for this
            // property, which need not be the value passed in.
            this.topic = LetterDocumentConstraints.GetTopic(topic);
            this.category = category;
            parentLetterId = parentLetterDCId;
        }

        [OnlyForNHibernate]
        private LetterDocument()
        {
        }

        public override bool IsInitial
        {
            get { return true; }
        }

        public override string UserType
        {
            get { return "Письмо"; }
        }

        public bool IsRetroconversion
        {
            // Exact, case-sensitive match on the category text; a null category gives false.
            get { return category == "Ретроконверсия"; }
        }

        public string Topic
        {
            get { return topic; }
        }

        public string Category
        {
            get { return category; }
        }

        public Guid? ParentLetterId
        {
            get { return parentLetterId; }
        }

        public bool HasDecryptedContentSent { get; set; }
    }
}
