/*
 * A warrant check protocol document with XML content. CheckResult and FormattedContent both read
 * through Protocol, which parses the document content with ProviderProtocolParser on first use and
 * keeps the result in a field for later reads.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class WarrantProviderProtocolDocument : Document, IProviderProtocol
    {
        public WarrantProviderProtocolDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        public WarrantProviderProtocolDocument(IDC dc, IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime)
        {
        }

        [OnlyForNHibernate]
        private WarrantProviderProtocolDocument()
        {
        }


        public override string UserType
        {
            get { return "Результат проверки доверенности"; }
        }

        public LandaNexCheckResult CheckResult { get { return Protocol.Result; } }
        public string FormattedContent { get { return Protocol.FormattedContent; } }

        protected override ContentType GetContentType()
        {
            return Data.DocumentCirculations.ContentType.Xml;
        }

        private LandaNexProviderProtocol Protocol
        {
            get
            {
                // Parsing runs only while the field is null, so if the parser returns null, the
                // next read parses again.
                if(protocol == null)
                {
                    // The using block disposes the content stream even if parsing throws. The
                    // field then stays null and the next read tries again.
                    using(var stream = GetDocumentContent().GetData().GetStream())
                        protocol = new ProviderProtocolParser().Create(stream);
                }
                return protocol;
            }
        }

        private LandaNexProviderProtocol protocol;
    }
}
