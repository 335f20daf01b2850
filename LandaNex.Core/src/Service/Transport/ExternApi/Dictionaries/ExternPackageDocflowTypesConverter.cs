/*
 * Gives the package-level docflow name string for an extern docflow kind, and the reverse.
 */
using System.Collections.Generic;
using KE.API.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public class ExternPackageDocflowTypesConverter : ExternParamsConverter<ExternDocFlowEnum, string>
    {
        public ExternPackageDocflowTypesConverter() : base(dictionary)
        {
        }

        /// <summary>
        /// Stat has no entry here, unlike in DocflowTypesConverter, so it has no package name.
        /// </summary>
        private static readonly IDictionary<ExternDocFlowEnum, string> dictionary = new Dictionary<ExternDocFlowEnum, string>
        {
            {ExternDocFlowEnum.Fns534Report, "Fns534Report"},
            {ExternDocFlowEnum.Ion, "ION"}
        };
    }
}
