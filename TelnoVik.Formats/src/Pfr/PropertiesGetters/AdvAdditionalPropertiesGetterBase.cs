using System.Collections.Generic;
using System.IO;
using System.Linq;

using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    /// <summary>
    /// Base of the АДВ inventory getters: counts the СЗВ bunches the inventory lists.
    /// </summary>
    internal abstract class AdvAdditionalPropertiesGetterBase : PfrRsvAdditionalPropertiesGetterBase
    {
        protected readonly IClassificationProvider classificationProvider;
        protected readonly int gfv;

        protected AdvAdditionalPropertiesGetterBase(Stream content, IClassificationProvider classificationProvider, int gfv)
            : base(content, 3)
        {
            this.classificationProvider = classificationProvider;
            this.gfv = gfv;
        }

        /// <summary>
        /// The stated number of bunches; when the inventory gives none, the listed file names are
        /// counted.
        /// </summary>
        protected string GetBunchesNumber(string numberTag, string fileNamesPath)
        {
            var number = requisiteReader.Read(numberTag);
            if (!string.IsNullOrEmpty(number))
                return number.Trim();
            return requisiteReader.ReadAll(fileNamesPath).Count().ToString();
        }
    }
}
