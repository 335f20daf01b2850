/*
 * Maps a transaction DTO to the local model. Its documents go through the injected converter and
 * its reply is converted recursively.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public class TransactionDTOToLandanexTransactionConverter : ITransactionDTOToLandanexTransactionConverter
    {
        public TransactionDTOToLandanexTransactionConverter([NotNull] IDocumentDTOToLandanexDocumentConverter documentConverter)
        {
            if (documentConverter == null)
                throw new ArgumentNullException(nameof(documentConverter));
            this.documentConverter = documentConverter;
        }

        public LandaNexTransaction Convert(TransactionDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));

            // A missing CreationDate becomes MinimalDbDateTime, and missing documents become an
            // empty array. A reply chain is followed until a null Reply, so A→B gives a B whose
            // Reply is null.
            return new LandaNexTransaction
                {
                    Id = dto.Id,
                    Type = dto.Type,
                    CreationDate = dto.CreationDate ?? DateTimeExtensions.MinimalDbDateTime,
                    Documents = dto.Documents?.Select(documentConverter.Convert).ToArray() ?? new LandaNexDocument[0],
                    Reply = dto.Reply != null ? Convert(dto.Reply) : null
                };
        }
        private readonly IDocumentDTOToLandanexDocumentConverter documentConverter;
    }
}
