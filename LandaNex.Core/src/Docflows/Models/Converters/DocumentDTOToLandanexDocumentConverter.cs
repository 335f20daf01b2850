/*
 * Maps an API DocumentDTO to a LandaNexDocument. Content fields are copied as they are, while the
 * type and signature list get defaults when missing. The description is rebuilt by
 * ConvertDescription, which parses Gfv and passes both period bounds to ConvertPeriod.
 */
#nullable enable
using System;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    /// <summary>
    /// Converts one document, including its signatures, through the injected signature converter.
    /// </summary>
    public class DocumentDTOToLandanexDocumentConverter : IDocumentDTOToLandanexDocumentConverter
    {
        /// <summary>
        /// A null converter is rejected here, so Convert can use it without checking.
        /// </summary>
        public DocumentDTOToLandanexDocumentConverter([NotNull] ISignatureDTOToLandanexSignatureConverter signatureConverter)
        {
            if (signatureConverter == null)
                throw new ArgumentNullException(nameof(signatureConverter));
            this.signatureConverter = signatureConverter;
        }

        public LandaNexDocument Convert(DocumentDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));
            // A null Type becomes DocumentType.Signature. A null Signatures list becomes an empty
            // array, so the result always holds an array, with converted signatures kept in their
            // original order.
            return new LandaNexDocument
                {
                    Id = dto.Id,
                    Type = dto.Type ?? DocumentType.Signature,
                    Filename = dto.Filename,
                    ContentType = dto.ContentType,
                    EncryptionType = dto.EncryptionType,
                    CompressionType = dto.CompressionType,
                    ContentData = dto.ContentData,
                    ContentUri = dto.ContentUri,
                    DecryptedContentUri = dto.DecryptedContentUri,
                    Signatures = dto.Signatures?.Select(signatureConverter.Convert).ToArray() ?? new LandaNexSignature[0],
                    Description = ConvertDescription(dto)
                };
        }

        private LandaNexDocumentDescription? ConvertDescription(DocumentDTO dto)
        {
            // A missing description gives a null Description rather than an empty object, so Gfv
            // and the period are left unset.
            if (dto.DocumentDescription == null)
                return null;

            // The TryParse result is ignored, so a missing or non-numeric Gfv becomes 0. For
            // example, "abc" becomes 0 and "1" becomes 1.
            int.TryParse(dto.DocumentDescription.Gfv, out var gfv);

            return new LandaNexDocumentDescription
                {
                    CorrectionType = dto.DocumentDescription.CorrectionType,
                    Gfv = gfv,
                    ReportingPeriod = ConvertPeriod(dto.DocumentDescription.PeriodBegin, dto.DocumentDescription.PeriodEnd)
                };
        }

        /// <summary>
        /// Returns a period only when both bounds exist; otherwise it returns null.
        /// </summary>
        private LandaNexDatePeriod? ConvertPeriod(DateTime? periodBegin, DateTime? periodEnd)
        {
            if (periodBegin == null || periodEnd == null)
                return null;
            // Both casts cannot throw here, because the check above has already returned for
            // either null bound.
            return new LandaNexDatePeriod((DateTime)periodBegin, (DateTime)periodEnd);
        }

        /// <summary>
        /// Set once in the constructor and used for every signature in Convert.
        /// </summary>
        private readonly ISignatureDTOToLandanexSignatureConverter signatureConverter;
    }
}
