/*
 * Translates compression kinds between the extern API enum and format-4 CompressionType in both
 * directions, through the lookups inherited from ExternParamsConverter.
 */
using System.Collections.Generic;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.Channel.Format4;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public class CompressionTypesConverter : ExternParamsConverter<ExternCompressionEnum, CompressionType>
    {
        public CompressionTypesConverter() : base(dictionary)
        {
        }

        /// <summary>
        /// The table is one-to-one, so lookups work in either direction; an extern value that is
        /// not listed has no format-4 counterpart.
        /// </summary>
        private static readonly IDictionary<ExternCompressionEnum, CompressionType> dictionary =
            new Dictionary<ExternCompressionEnum, CompressionType>
                {
                    {ExternCompressionEnum.GZip, CompressionType.Gzip},
                    {ExternCompressionEnum.PKZip, CompressionType.Zip},
                    {ExternCompressionEnum.None, CompressionType.None}
                };
    }
}
