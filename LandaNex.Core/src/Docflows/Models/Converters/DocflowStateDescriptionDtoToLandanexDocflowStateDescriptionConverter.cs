/*
 * Maps a docflow state description DTO to the local model. It copies the transaction type names,
 * or uses an empty array when they are null.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public class DocflowStateDescriptionDtoToLandanexDocflowStateDescriptionConverter : IDocflowStateDescriptionDtoToLandanexDocflowStateDescriptionConverter
    {
        public LandaNexDocflowStateDescription Convert(DocflowStateDescriptionDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));

            // The array is copied, so the model does not share it with the DTO.
            return new LandaNexDocflowStateDescription
                {
                    TransactionTypes = dto.TransactionTypes != null ? Array.ConvertAll(dto.TransactionTypes, x => x) : new string[0]
                };
        }
    }
}
