/*
 * Projects each PropEntry's Key and Value into a string pair and wraps the resulting array in
 * LandaNexAdditionalProperties, keeping the input order and any duplicate keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    /// <summary>
    /// Copies library property entries into a LandaNexAdditionalProperties snapshot.
    /// </summary>
    [UsedImplicitly]
    [DebuggerDisplay("Type: DocumentConverter")]
    public class AdditionalPropertiesConverter : IAdditionalPropertiesConverter
    {
        [NotNull]
        public LandaNexAdditionalProperties Convert([NotNull][ItemNotNull] List<PropEntry> additionalProperties)
        {
            if (additionalProperties == null)
                throw new ArgumentNullException("additionalProperties");
            
            // ToArray copies the pairs at this point, so entries added to the list afterwards
            // don't show up; with duplicate keys the first one wins in the wrapper's lookups.
            var properties = additionalProperties.Select(x => new KeyValuePair<string, string>(x.Key, x.Value)).ToArray();
            return new LandaNexAdditionalProperties(properties);
        }
    }
}
