/*
 * Renders an FSS check document by rebuilding its content: the raw protocol is parsed, wrapped in
 * an FssCheckDocumentResult and reserialized. That serialized data, not the stored content, is
 * what the HTML stylesheet receives. The parser is chosen by ProgramId, and a parse failure still
 * yields a result.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fss
{
    [UsedImplicitly]
    public class FssCheckDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public FssCheckDocumentXsltInfo()
            : base(typeof(FssDC), typeof(CheckDocument), Properties.Resources.FssCheckDocumentToText, XsltTransformationType.Html)
        {
        }
        
        /// <summary>
        /// Overrides only the data step; the stylesheet, output type and parameters still come from
        /// the base class.
        /// </summary>
        public override IDataWithSize GetData(IDocument document)
        {
            var checkDocument = GetCheckDocument(document);
            var checkDocumentResult = TryGetCheckDocumentResult(checkDocument);
            return SerializeResult(checkDocumentResult);
        }

        private CheckDocument GetCheckDocument(IDocument document)
        {
            // Checks the document itself, not its DC; any other document type throws
            // ArgumentException before any parsing.
            if (!(document is CheckDocument))
                throw new ArgumentException("Недопустимый тип документа");
            return (CheckDocument)document;
        }

        /// <summary>
        /// Any exception from either parser becomes an invalid-protocol result, so GetData still
        /// returns data to transform.
        /// </summary>
        private FssCheckDocumentResult TryGetCheckDocumentResult(CheckDocument checkDocument)
        {
            try
            {
                return GetCheckDocumentResult(checkDocument);
            }
            catch (Exception)
            {
                return FssCheckDocumentResult.CreateInvalidProtocolResult();
            }
        }

        private FssCheckDocumentResult GetCheckDocumentResult(CheckDocument checkDocument)
        {
            var programId = checkDocument.ProgramId;
            // Only the two exact ids "defaultFss" and "certRSFss" (ordinal, case-sensitive
            // comparison) take the KOPF protocol path, which reads the content bytes. Every other
            // id, including null, is read from the content stream as a provider error log.
            if (programId == "defaultFss" || programId == "certRSFss")
            {
                var serializer = new CheckFssKopfProtocolSerializer();
                var protocol = serializer.DeSerialize(checkDocument.GetDocumentContent().GetData());
                return new FssCheckDocumentResult(protocol);
            }

            var providerProtocol = ProviderProtocolErrorLog.Deserialize(checkDocument.GetContentStream());
            return new FssCheckDocumentResult(providerProtocol);
        }

        private IDataWithSize SerializeResult(FssCheckDocumentResult result)
        {
            var serializer = new FssCheckDocumentResultSerializer();
            return serializer.Serialize(result).ToDataWithSize();
        }
    }
}
