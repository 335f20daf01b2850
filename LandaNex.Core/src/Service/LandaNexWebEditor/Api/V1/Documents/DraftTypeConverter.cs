/*
 * Maps a document circulation type to the web editor draft type.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents
{
    public class DraftTypeConverter : IDraftTypeConverter
    {
        [NotNull]
        public DraftType Convert(DCType dcType)
        {
            // Only Fns and Stat have draft counterparts. Any other value throws ArgumentException
            // naming the value, so callers must limit input to these two.
            switch(dcType)
            {
            case DCType.Fns:
                return DraftType.Fns;
            case DCType.Stat:
                return DraftType.Stat;
            default:
                throw new ArgumentException($"Неподдерживаемый тип ДО: '{dcType}'");
            }
        }
    }
}
