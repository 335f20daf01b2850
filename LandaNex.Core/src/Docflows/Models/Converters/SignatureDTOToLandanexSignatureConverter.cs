/*
 * Maps a signature DTO field by field to the local signature model and throws on null input.
 */
using System;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public class SignatureDTOToLandanexSignatureConverter : ISignatureDTOToLandanexSignatureConverter
    {
        public LandaNexSignature Convert(SignatureDTO dto)
        {
            if (dto == null)
                throw new ArgumentNullException(nameof(dto));

            // Both ContentData and ContentUri are copied as they are. No check is made on which
            // one is set.
            return new LandaNexSignature
                {
                    Id = dto.Id,
                    Type = dto.Type,
                    ContentData = dto.ContentData,
                    ContentUri = dto.ContentUri
                };
        }
    }
}
