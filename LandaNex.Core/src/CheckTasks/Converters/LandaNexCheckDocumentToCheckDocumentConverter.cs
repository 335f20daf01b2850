/*
 * Builds a transport CheckDocument from a LandaNexCheckDocument. Id and Filename are copied, the
 * document type is mapped by the injected type converter, and the content URI becomes a link
 * marked "content". The protocols come from the injected selector, which gets the document
 * together with the protocol entry found under its Id in the given dictionary. The dc argument is
 * passed through to both collaborators.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;
using KE.API.Tools.Http.Json;
using KE.API.Tools.Http.Xml;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    /// <summary>
    /// Converts one checked document, pairing it with its protocol by document Id.
    /// </summary>
    public class LandaNexCheckDocumentToCheckDocumentConverter : IKELiteCheckDocumentToCheckDocumentConverter
    {
        private readonly IKELiteDocumentTypeToDocumentTypeConverter documentTypeConverter;
        private readonly IDocumentProtocolsSelector documentProtocolsSelector;

        /// <summary>
        /// Both collaborators are required and checked here, so Convert can use them without
        /// further checks.
        /// </summary>
        public LandaNexCheckDocumentToCheckDocumentConverter([NotNull] IKELiteDocumentTypeToDocumentTypeConverter documentTypeConverter, [NotNull] IDocumentProtocolsSelector documentProtocolsSelector)
        {
            this.documentTypeConverter = documentTypeConverter ?? throw new ArgumentNullException(nameof(documentTypeConverter));
            this.documentProtocolsSelector = documentProtocolsSelector ?? throw new ArgumentNullException(nameof(documentProtocolsSelector));
        }

        /// <summary>
        /// The protocols dictionary must not be null; documents with no entry get an empty protocol
        /// list.
        /// </summary>
        public CheckDocument Convert(LandaNexCheckDocument checkDocument, IDictionary<Guid, LandaNexCheckProtocol> checkProtocols, IDC dc)
        {
            // All three arguments are validated before any collaborator is called, so a null
            // argument fails here with its own name.
            if (checkDocument == null)
                throw new ArgumentNullException(nameof(checkDocument));
            if (checkProtocols == null)
                throw new ArgumentNullException(nameof(checkProtocols));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            // ContentUri must be set and absolute, because a relative Uri throws
            // InvalidOperationException from AbsoluteUri.
            return new CheckDocument
                {
                    Id = checkDocument.Id,
                    Type = documentTypeConverter.Convert(checkDocument.DocumentType, dc),
                    Filename = checkDocument.Filename,
                    ContentLink = new Link
                        {
                            HRef = checkDocument.ContentUri.AbsoluteUri,
                            Rel = "content"
                        },
                    Protocols = documentProtocolsSelector.Select(checkDocument, checkProtocols.GetOrDefault(checkDocument.Id), dc)
                };
        }
    }
}
