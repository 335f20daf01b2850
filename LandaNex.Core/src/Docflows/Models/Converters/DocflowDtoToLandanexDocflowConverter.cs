/*
 * Maps an API docflow DTO to the local docflow model. Scalar fields are copied as they are, and
 * nested parts go to the injected converters for state description, description and transactions.
 * A null nested object stays null, while a null transaction list becomes an empty array. The
 * constructor rejects null for each converter, so Convert never uses a missing one.
 */
using System;
using System.Linq;

using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public class DocflowDtoToLandanexDocflowConverter : IDocflowDTOToLandanexDocflowConverter
    {
        public DocflowDtoToLandanexDocflowConverter([NotNull] IDocflowStateDescriptionDtoToLandanexDocflowStateDescriptionConverter docflowStateDescriptionConverter,
                                                  [NotNull] IDocflowDescriptionDtoToLandanexDocflowDescriptionConverter docflowDescriptionConverter,
                                                  [NotNull] ITransactionDTOToLandanexTransactionConverter transactionConverter)
        {
            if (docflowStateDescriptionConverter == null)
                throw new ArgumentNullException(nameof(docflowStateDescriptionConverter));
            this.docflowStateDescriptionConverter = docflowStateDescriptionConverter;
            if (docflowDescriptionConverter == null)
                throw new ArgumentNullException(nameof(docflowDescriptionConverter));
            this.docflowDescriptionConverter = docflowDescriptionConverter;
            if (transactionConverter == null)
                throw new ArgumentNullException(nameof(transactionConverter));
            this.transactionConverter = transactionConverter;
        }

        public LandaNexDocflow Convert(DocflowDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));

            // Sub-converters are called only for non-null parts, because each of them throws on a
            // null DTO. Every transaction is converted separately, and nested replies are followed
            // by the transaction converter.
            return new LandaNexDocflow
                {
                    PortalUserId = dto.PortalUserId,
                    AbonentId = dto.AbonentId,
                    UserId = dto.UserId,
                    OrganizationId = dto.OrganizationId,
                    Type = dto.Type,
                    Id = dto.Id,
                    StateDescription = dto.StateDescription != null ? docflowStateDescriptionConverter.Convert(dto.StateDescription) : null,
                    Description = dto.Description != null ? docflowDescriptionConverter.Convert(dto.Description) : null,
                    Transactions = dto.Transactions?.Select(transactionConverter.Convert).ToArray() ?? new LandaNexTransaction[0],
                    SendDateTime = dto.SendDateTime,
                    LastChangeDateTimeUTC = dto.LastChangeDateTimeUTC,
                    Timestamp = dto.Timestamp,
                };
        }
        /// <summary>
        /// Injected once and never replaced.
        /// </summary>
        private readonly IDocflowStateDescriptionDtoToLandanexDocflowStateDescriptionConverter docflowStateDescriptionConverter;
        private readonly IDocflowDescriptionDtoToLandanexDocflowDescriptionConverter           docflowDescriptionConverter;
        private readonly ITransactionDTOToLandanexTransactionConverter                         transactionConverter;
    }
}
