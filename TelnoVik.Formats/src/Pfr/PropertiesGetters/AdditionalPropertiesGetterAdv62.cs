/*
 * Reads the two file-name lists of an АДВ-6-2 inventory, one for original bunches and one for
 * correcting bunches. Each list becomes a count and, when it has entries, a joined name string.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Pfr.PropertiesGetters
{
    /// <summary>
    /// АДВ-6-2 (inventory of the СЗВ-6 bunches): the numbers and file names of the original and
    /// the correcting bunches it lists. Names are joined with "|", as for РСВ-1.
    /// </summary>
    internal class AdditionalPropertiesGetterAdv62 : AdvAdditionalPropertiesGetterBase
    {
        public AdditionalPropertiesGetterAdv62(Stream content, IClassificationProvider classificationProvider, int gfv)
            : base(content, classificationProvider, gfv)
        {
        }

        public override HashSet<PropEntry> GetAdditionalProperties()
        {
            // Each list is read once into an array, so its count and its joined names come from
            // the same read.
            var startNames = requisiteReader.ReadAll(startNamesPath).ToArray();
            var correctionNames = requisiteReader.ReadAll(correctionNamesPath).ToArray();
            // Both counts are always present, so a kind with no bunches gives "0". These counts
            // always come from the listed names, never from a stated number.
            var properties = new HashSet<PropEntry>
                {
                    new PropEntry("StartSZVBunchesNumber", startNames.Length.ToString()),
                    new PropEntry("CorrectionSZVBunchesNumber", correctionNames.Length.ToString())
                };
            // Name properties are added only for non-empty lists. For example, correcting files
            // a.xml and b.xml give CorrectionSZVBunchesNumber "2" and CorrectionBunchesNames
            // "a.xml|b.xml".
            if (startNames.Length > 0)
                properties.Add(new PropEntry("StartBunchesNames", string.Join("|", startNames)));
            if (correctionNames.Length > 0)
                properties.Add(new PropEntry("CorrectionBunchesNames", string.Join("|", correctionNames)));
            return properties;
        }

        private const string startNamesPath = "ПереченьПачекИсходныхСведенийПУ/СведенияОпачкеИсходных/ИмяФайла";
        private const string correctionNamesPath = "ПереченьПачекКорректирующихСведенийПУ/СведенияОпачкеКорректирующих/ИмяФайла";
    }
}
