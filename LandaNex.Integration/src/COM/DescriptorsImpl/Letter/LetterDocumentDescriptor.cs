/*
 * COM-visible descriptor of a letter document. It adds the letter fields (topic, body, category,
 * parent letter id and the retroconversion flag) on top of the common document data that
 * DocumentDescriptor handles. The private constructor copies these values from the service
 * descriptor once, and callers create instances through Create.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Letter
{
    [ComVisible(true)]
    [Guid("BC406B2C-C969-4073-BCA6-007BC41E0FB0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LetterDocumentDescriptor : DocumentDescriptor, ILetterDocumentDescriptor
    {
        private LetterDocumentDescriptor([NotNull] Integration.Descriptors.Letter.ILetterDocumentDescriptor source)
            : base(source)
        {
            // A null source ends construction with an ArgumentNullException that names the source
            // parameter.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            IsRetroconversion = source.IsRetroconversion;
            Topic = source.Topic;
            Body = source.Body;
            Category = source.Category;
            ParentLetterId = source.ParentLetterId;
        }

        public bool IsRetroconversion { get; private set; }
        [NotNull]
        public string Topic { get; private set; }

        [NotNull]
        public string Body { get; private set; }

        [CanBeNull]
        public string Category { get; private set; }

        [CanBeNull]
        public string ParentLetterId { get; private set; }

        /// <summary>
        /// Called by LetterDocumentDescriptorFactory once it has checked that the source is a
        /// letter document.
        /// </summary>
        internal static LetterDocumentDescriptor Create([CanBeNull] Integration.Descriptors.Letter.ILetterDocumentDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, s => new LetterDocumentDescriptor(s));
        }
    }
}
