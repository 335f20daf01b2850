/*
 * Reports one property, SZVBunchesNumber, for an АДВ-10 inventory: the stated КоличествоПачек
 * value, or, when that is blank, a count of the bunch file names listed under ПереченьПачек.
 */
using System.Collections.Generic;
using System.IO;

using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    /// <summary>
    /// АДВ-10 (inventory of the bunches sent): the number of СЗВ bunches.
    /// </summary>
    internal class AdditionalPropertiesGetterAdv10 : AdvAdditionalPropertiesGetterBase
    {
        public AdditionalPropertiesGetterAdv10(Stream content, IClassificationProvider classificationProvider, int gfv)
            : base(content, classificationProvider, gfv)
        {
        }

        /// <summary>
        /// The set always holds exactly one entry, and a stated count passes through as trimmed
        /// text without being checked as a number.
        /// </summary>
        public override HashSet<PropEntry> GetAdditionalProperties()
        {
            return new HashSet<PropEntry>
                {
                    new PropEntry("SZVBunchesNumber", GetBunchesNumber("КоличествоПачек", "ПереченьПачек/СведенияОпачке/ИмяФайла"))
                };
        }
    }
}
