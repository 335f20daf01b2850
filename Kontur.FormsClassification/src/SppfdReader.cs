/*
 * Builds the gfv-keyed FormPeriod table that Sppfd reads, from the periodbegin, periodend,
 * description and reason properties of every classification form. Dates are parsed with the ru-RU
 * culture. A form whose file name cannot be resolved is logged and left out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Kontur.FormsClassification.Exceptions;
using Kontur.FormsClassification.Trash;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification
{
    class SppfdReader
    {
        private static readonly CultureInfo russianCulture = new CultureInfo("ru-RU");
        public static Dictionary<int, FormPeriod> ReadFromFormProperties( IClassification classification, IClassificationTrash classificationTrash, ILog log )
        {
            var result = new Dictionary<int, FormPeriod>();
            var forms = classification.Forms;
            foreach( var pair in forms )
            {
                var gfv = pair.Key;
                var form = pair.Value;

                // When parsing fails, TryParse leaves periodbegin at DateTime.MinValue, which
                // Sppfd treats as no lower limit.
                var periodbeginValid = DateTime.TryParse(form.Properties["periodbegin"], russianCulture, DateTimeStyles.None, out var periodbegin);
                var periodendValid = DateTime.TryParse(form.Properties["periodend"], russianCulture, DateTimeStyles.None, out var periodend);

                // A form with neither date parsed gets no record, so Sppfd treats it as
                // unrestricted.
                if( !periodendValid && !periodbeginValid )
                {
                    continue;
                }

                if( !periodendValid )
                {
                    // An unparsable end means the form stays valid indefinitely.
                    periodend = DateTime.MaxValue;
                }

                var description = form.Properties["description"];
                var reason = form.Properties["reason"];
                try
                {
                    var allformsFileName = classificationTrash.GetFileName(gfv);
                    result[gfv] = new FormPeriod(allformsFileName, description, periodbegin, periodend, reason);
                }
                catch (UnknownGFVException e)
                {
                    log.Warn($"Can't find FileName by gfv '{gfv}'. Exception {e}");
                }
            }
            return result;
        }
    }
}
