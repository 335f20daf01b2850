/*
 * Maps every DCDiscriminators value to the DCType declared by its DCTypeAttribute, building the
 * whole table once, when the class is first used, so that later lookups are plain dictionary
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.ReflectionHelpers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public static class DCDiscriminatorsHelper
    {
        static DCDiscriminatorsHelper()
        {
            map = new Dictionary<DCDiscriminators, DCType>();
            // Every enum value is resolved here, so one value without DCTypeAttribute makes the
            // static constructor throw, and the class then fails on first use for all values, not
            // just that one.
            map = (
                from DCDiscriminators discriminator in Enum.GetValues(typeof(DCDiscriminators))
                select discriminator
                ).ToDictionary(
                    discriminator => discriminator,
                    GetDCTypeInternal);
        }

        public static DCType GetDCType(DCDiscriminators dcDiscriminator)
        {
            // A number cast to the enum that is not a declared value has no entry and raises
            // KeyNotFoundException.
            return map[dcDiscriminator];
        }

        private static DCType GetDCTypeInternal(DCDiscriminators dcDiscriminator)
        {
            DCTypeAttribute attr = EnumReflectionHelper.FindAttribute<DCTypeAttribute>(dcDiscriminator);
            if (attr == null)
                throw new ArgumentException("Не определен DCType для " + dcDiscriminator);
            return attr.DCType;
        }

        private static readonly Dictionary<DCDiscriminators, DCType> map;
    }
}
