using System.Collections.Generic;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Resolver;

namespace Kontur.FormsClassification.FormatsProperties
{
    /// <summary>
    /// Alternative names for formats and forms, keyed by id.
    /// </summary>
    public interface IFormatsSynonyms
    {
        /// <summary>
        /// Format and form maps are kept apart because their ids are keyed separately.
        /// </summary>
        Dictionary<int, FormatSynonyms> GetAllFormatsSynonyms();
        Dictionary<int, FormatSynonyms> GetAllFormsSynonyms();
        FormatSynonyms GetFormatSynonyms(int formatId);
        FormatSynonyms GetFormSynonyms(int formId);
    }
}
