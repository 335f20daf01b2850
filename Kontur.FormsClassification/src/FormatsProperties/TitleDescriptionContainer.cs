/*
 * Caches one title description per id, using a shared concurrent dictionary for both format ids
 * and form ids. On a miss it fetches the format or form from the classification and parses its
 * three bit-string properties into flag enums. The log starts silent until Init supplies one.
 */
namespace Kontur.FormsClassification.FormatsProperties
{
    using System.Collections.Concurrent;

    using Vostok.Logging.Abstractions;

    /// <summary>
    /// Builds title descriptions from the classification's forms (variants) and formats, from
    /// their binary "periods", "period-modifiers" and "form-modifiers" properties, once per id.
    /// </summary>
    public class TitleDescriptionContainer : ITitleDescriptionContainer
    {
        private readonly Classification classification;
        /// <summary>
        /// Format and form descriptions share this single dictionary, keyed only by the int id.
        /// </summary>
        private readonly ConcurrentDictionary<int, TitleDescription> descriptions = new ConcurrentDictionary<int, TitleDescription>();
        /// <summary>
        /// A SilentLog is used until Init is called, so descriptions created before Init are not
        /// logged anywhere.
        /// </summary>
        private ILog log = new SilentLog();

        public TitleDescriptionContainer(Classification classification)
        {
            this.classification = classification;
        }

        public void Init(ILog log)
        {
            this.log = log;
        }

        public TitleDescription GetFormatTitleDescription(int gf)
        {
            // GetOrAdd may run the factory more than once for the same id under contention, but
            // only one result is stored and returned.
            return descriptions.GetOrAdd(gf, id => Create(classification.GetFormat(id)));
        }

        public TitleDescription GetFormTitleDescription(int gfv)
        {
            return descriptions.GetOrAdd(gfv, id => Create(classification.GetForm(id)));
        }

        private TitleDescription Create(Form form)
        {
            // Each parse result is ignored, so on a failed parse the description uses whatever
            // value the out parameter was left with.
            EnumParser.TryParseEnumFromBitsString(form.Properties["periods"], out PeriodsEnum period);
            EnumParser.TryParseEnumFromBitsString(form.Properties["period-modifiers"], out PeriodModifiersEnum periodModifiers);
            EnumParser.TryParseEnumFromBitsString(form.Properties["form-modifiers"], out FormModifiersEnum formModifiers);
            // This runs only when a description is actually created, not on cache hits.
            log.Info("TitleDescription for {0}: {1}, {2}, {3}", form.Id, period, periodModifiers, formModifiers);
            return new TitleDescription(period, periodModifiers, formModifiers);
        }
    }
}
