/*
 * Wraps a letter document as a descriptor exposing its retroconversion flag, topic, category,
 * parent letter ID and decoded text body. The constructor copies these fields from the source and
 * picks a decoder from its content type. Body applies that decoder to the base class Content
 * bytes. Instances are built through Create, which hands the private constructor to
 * DescriptorsFactory.CreateSafely.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter
{
    internal class LetterDocumentDescriptor : DocumentDescriptor, ILetterDocumentDescriptor
    {
        private LetterDocumentDescriptor([NotNull] ILetterDocument  source) : base(source, "letterDocument", source.ContentType)
        {
            IsRetroconversion = source.IsRetroconversion;
            Topic = source.Topic;
            // Resolved eagerly so an unsupported content type fails at construction rather than on
            // the first Body read.
            var enc = GetEncodingForPlainContent(source.ContentType);
            // Stores the encoding's GetString method, so bytes are decoded only when Body is first
            // read.
            bodyGenerator = enc.GetString;
            Category = source.Category;
            ParentLetterId = source.ParentLetterId.ToNumericString();
        }

        public bool IsRetroconversion { get; private set;}

        [NotNull]
        public string Topic { get; private set; }


        [NotNull]
        public string Body
        {
            // Decoded on first access and cached; later reads reuse the same string.
            get { return body ?? (body = bodyGenerator(Content)); }
        }

        [CanBeNull]
        public string Category { get; private set; }

        [CanBeNull]
        public string ParentLetterId { get; private set; }

        public static ILetterDocumentDescriptor Create([CanBeNull] ILetterDocument source)
        {
            // The source may be null here; handling of a null source and of constructor
            // exceptions, such as an unsupported content type, is left to CreateSafely.
            return DescriptorsFactory.CreateSafely(source, s => new LetterDocumentDescriptor(s));
        }

        /// <summary>
        /// Only the two plain text content types are supported; each maps to its single-byte
        /// Russian code page.
        /// </summary>
        private static Encoding GetEncodingForPlainContent(ContentType contentType)
        {
            if (contentType == Core.Data.DocumentCirculations.ContentType.Plain1251)
                return RussianEncodings.Enc1251;
            if (contentType == Core.Data.DocumentCirculations.ContentType.Plain866)
                return RussianEncodings.Enc866;
            // Reached for any content type other than the two plain ones, and so from the
            // constructor during Create.
            throw new ApplicationException("Неподдерживаемый тип содержимого документа");
        }

        /// <summary>
        /// Stays null until the first Body read stores the decoded text.
        /// </summary>
        private string body;
        private readonly Func<byte[], string> bodyGenerator;
    }
}
