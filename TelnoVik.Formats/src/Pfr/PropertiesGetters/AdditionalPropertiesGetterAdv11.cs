/*
 * Reports one property, SZVBunchesNumber, for an АДВ-11 statement: the stated КоличествоПачекСЗВ
 * value, or, when that is blank, a count of the file names listed under ПереченьПачекСЗВ.
 */
using System.Collections.Generic;
using System.IO;

using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    /// <summary>
    /// АДВ-11 (statement of paid contributions): the number of СЗВ bunches it covers.
    /// </summary>
    internal class AdditionalPropertiesGetterAdv11 : AdvAdditionalPropertiesGetterBase
    {
        public AdditionalPropertiesGetterAdv11(Stream content, IClassificationProvider classificationProvider, int gfv)
            : base(content, classificationProvider, gfv)
        {
        }

        /// <summary>
        /// Works like the АДВ-10 getter; only the tag and path names differ, and here both carry
        /// the СЗВ suffix.
        /// </summary>
        public override HashSet<PropEntry> GetAdditionalProperties()
        {
            return new HashSet<PropEntry>
                {
                    new PropEntry("SZVBunchesNumber", GetBunchesNumber("КоличествоПачекСЗВ", "ПереченьПачекСЗВ/СведенияОпачке/ИмяФайла"))
                };
        }
    }
}
