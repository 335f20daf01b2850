/*
 * A stored XML result of the provider's check, exposing its CheckResult and formatted text through
 * a parsed LandaNexProviderProtocol. Parsing happens on the first access to either property, and
 * the result is kept in a field so later reads reuse it. The status calculator reads CheckResult
 * to choose among the Checked statuses.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    public class StatReportProviderProtocolDocument : Document, IProviderProtocol
    {
        public StatReportProviderProtocolDocument([NotNull] IDC dc,
                                                  [NotNull] IDocumentContent documentContent,
                                                  DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        public StatReportProviderProtocolDocument([NotNull] IDC dc,
                                                  IContentAccessor<Guid, IDocumentContent> documentContentAccessor,
                                                  DateTime creationTime)
            : base(dc, documentContentAccessor, creationTime)
        {
        }

        [OnlyForNHibernate]
        private StatReportProviderProtocolDocument()
        {
        }

        public override string UserType { get { return "Результат проверки спецоператора"; } }
        public LandaNexCheckResult CheckResult { get { return Protocol.Result; } }
        public string FormattedContent { get { return Protocol.FormattedContent; } }
        protected override ContentType GetContentType() { return ContentType.Xml; }

        private LandaNexProviderProtocol Protocol
        {
            get
            {
                if (protocol != null)
                    return protocol;
                // The content is copied into a memory stream that is disposed once Create returns.
                // If Create throws, the field stays null and the next access parses again.
                using (Stream stream = this.GetContent().AsMemoryStream())
                    protocol = new LandaNexProviderProtocolFactory().Create(stream);
                return protocol;
            }
        }

        /// <summary>
        /// Cache of the parsed protocol, which stays null until the first successful parse.
        /// </summary>
        private LandaNexProviderProtocol protocol;
    }
}
