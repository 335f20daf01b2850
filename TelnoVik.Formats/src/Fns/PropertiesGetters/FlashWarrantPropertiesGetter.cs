/*
 * Extends the F5 getter with three representative fields read from the incoming collection and
 * stored under capitalised names, and black-lists those raw keys along with a few other source
 * names.
 */
using System.Collections.Generic;
using System.Linq;
using TelnoVik.Formats.Fns.Tools;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class FlashWarrantPropertiesGetter : FlashF5PropertiesGetter
    {
        protected override string[] BlackListSpecific() => blackList2;

        protected override List<PropEntry> GetAdditionalProperties(int gfv, System.Collections.Specialized.NameValueCollection properties)
        {
            var result = base.GetAdditionalProperties(gfv, properties)
                .ToList();
            // Source keys start with a lower-case letter and output keys with a capital one, for
            // example "upPredFio" is stored as "UpPredFio".
            result.AddIfNotNull("UpPredFio", properties["upPredFio"]);
            result.AddIfNotNull("SvPredstInn", properties["svPredstInn"]);
            result.AddIfNotNull("SvPredstFio", properties["svPredstFio"]);
            return result;
        }

        /// <summary>
        /// Holds the three keys read above plus "additionalPropertiesNames" and two path-like names
        /// that this class does not read.
        /// </summary>
        private readonly string[] blackList2 = new[]
			{
				"additionalPropertiesNames", "upPredFio", "svPredstInn", "svPredstFio",
				"/Файл/Документ/СвУпПред/СвПред/СведФизЛ/@ИННФЛ", "/Файл/Документ/СвУпПред/СвПред/СведФизЛ/АдрРФ/@Индекс",
			};
    }
}
