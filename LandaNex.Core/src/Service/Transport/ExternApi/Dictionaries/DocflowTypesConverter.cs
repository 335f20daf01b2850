/*
 * Translates docflow kinds between the extern API enum and the local DCType, through the
 * ExternParamsConverter lookups.
 */
using System.Collections.Generic;
using KE.API;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public class DocflowTypesConverter : ExternParamsConverter<ExternDocFlowEnum, DCType>
    {
        public DocflowTypesConverter() : base(dictionary)
        {
        }

        /// <summary>
        /// Only the three docflow kinds listed have a counterpart; any other ExternDocFlowEnum or
        /// DCType value finds no entry.
        /// </summary>
        private static readonly IDictionary<ExternDocFlowEnum, DCType> dictionary = new Dictionary<ExternDocFlowEnum, DCType>
        {
            {ExternDocFlowEnum.Fns534Report, DCType.Fns},
            {ExternDocFlowEnum.Ion, DCType.Ion}, 
            {ExternDocFlowEnum.Stat, DCType.Stat},
        };
    }
}
