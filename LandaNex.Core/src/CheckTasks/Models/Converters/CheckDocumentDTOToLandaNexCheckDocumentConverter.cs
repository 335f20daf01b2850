/*
 * Maps a check document transfer object onto the domain check document. Id, content URI and file
 * name are copied directly, and the document type goes through the injected type converter.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.CheckTasks.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models.Converters
{
    public class CheckDocumentDTOToLandaNexCheckDocumentConverter : ICheckDocumentDTOToLandaNexCheckDocumentConverter
    {
        public CheckDocumentDTOToLandaNexCheckDocumentConverter([NotNull] IDocumentTypeToLandaNexDocumentTypeConverter documentTypeToLandaNexDocumentTypeConverter)
        {
            this.documentTypeToLandaNexDocumentTypeConverter = documentTypeToLandaNexDocumentTypeConverter ?? throw new ArgumentNullException(nameof(documentTypeToLandaNexDocumentTypeConverter));
        }

        public LandaNexCheckDocument Convert(CheckDocumentDTO checkDocumentDTO)
        {
            if (checkDocumentDTO == null)
                throw new ArgumentNullException(nameof(checkDocumentDTO));
            // ContentUri is copied as is, so the non-null marking on the model holds only if the
            // transfer object supplies a URI. Filename may stay null.
            return new LandaNexCheckDocument
            {
                Id = checkDocumentDTO.Id,
                DocumentType = documentTypeToLandaNexDocumentTypeConverter.Convert(checkDocumentDTO.DocumentType),
                ContentUri = checkDocumentDTO.ContentUri,
                Filename = checkDocumentDTO.Filename
            };
        }

        private readonly IDocumentTypeToLandaNexDocumentTypeConverter documentTypeToLandaNexDocumentTypeConverter;
    }
}
