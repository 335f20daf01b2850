/*
 * Builds a PacksContainer by reading each classification format's "packs" property as a
 * comma-separated list of integer pack ids. Every id is recorded in both directions, format to
 * pack and pack to format. Ids of 100 and above are also recorded in the FNS map. Formats with an
 * empty property are skipped. A repeated id is added again.
 */
using System;
using System.Collections.Generic;

namespace Kontur.FormsClassification.Packs
{
    internal class PacksReader
    {
        private const int packsVersion = 1;
        /// <summary>
        /// Создает объект со списками пакетов форматов, в том числе для ФНС, из объекта в котором хранится инфорамция о структуре классификации
        /// </summary>
        /// <param name="classification"> Объект, который хранит в себе информацию о структуре классификации</param>
        /// <returns></returns>
        public static PacksContainer ReadFromClassification(IClassification classification)
        {
            var formats = new Dictionary<int, List<int>>();
            var fnsFormats = new Dictionary<int, List<int>>();
            var packages = new Dictionary<int, List<int>>();
            foreach (var format in classification.Formats)
            {
                var packsStr = format.Value.Properties["packs", packsVersion];
                if (string.IsNullOrEmpty(packsStr))
                {
                    continue;
                }
                // int.TryParse with default settings accepts spaces around each id, so "1, 2"
                // parses.
                var ids = packsStr.Split(',');
                if (ids.IsEmpty()) continue;

                foreach (var id in ids)
                {
                    int gf;
                    // A single bad id throws and aborts reading of the whole classification; the
                    // message carries the full packs string.
                    if (!int.TryParse(id, out gf))
                        throw new FormatException("Неверный формат атрибута packs " + packsStr);

                    var gfv = format.Key;
                    if (!formats.ContainsKey(gfv))
                        formats[gfv] = new List<int>();

                    if (!packages.ContainsKey(gf))
                        packages[gf] = new List<int>();

                    // Pack ids of 100 and above are the only ones placed in fnsFormats, so formats
                    // without such packs get no entry there.
                    if (gf >= 100)
                    {
                        if (!fnsFormats.ContainsKey(gfv))
                            fnsFormats[gfv] = new List<int>();
                        fnsFormats[gfv].Add(gf);
                    }

                    formats[gfv].Add(gf);
                    packages[gf].Add(gfv);
                }
            }
            // Argument order follows the constructor: formats, packages, fnsFormats.
            var packsContainer = new PacksContainer(formats, packages , fnsFormats);

            return packsContainer;
        }
    }
}
