/*
 * Returns every value of the DCType enum, building the array on the first call and reusing it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DCTypesProvider : IDCTypesProvider
    {
        private DCType[] dcTypes;

        public IEnumerable<DCType> Get()
        {
            return dcTypes ?? (dcTypes = Enum.GetValues(typeof(DCType)).Cast<DCType>().ToArray());
        }
    }
}
