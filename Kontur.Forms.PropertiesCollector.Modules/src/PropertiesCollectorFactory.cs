/*
 * Resolves the collection mode, defaulting to Transition when none is forced. It then asks the
 * compiled-rules factory first, unless the mode is Legacy. If no rules exist, Flash throws, while
 * Transition logs and falls back to a legacy collector built for the mapped presentation type.
 */
using System;

using Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties;
using Kontur.FormsClassification.Core;

using Vostok.Logging.Abstractions;

namespace Kontur.Forms.PropertiesCollector.Modules
{
    /// <summary>
    /// Chooses the collector for a form: Flash uses only the compiled rules, Legacy only the
    /// legacy collectors, and Transition (the default) the compiled rules where the form has them
    /// and the legacy collector otherwise.
    /// </summary>
    public class PropertiesCollectorFactory : IPropertiesCollectorFactory
    {
        private readonly IFlashPropertiesCollectorFactory flashFactory;
        private readonly LegacyPropertiesCollectorFactory legacyFactory;
        private readonly ILog log;

        public PropertiesCollectorFactory(IFlashPropertiesCollectorFactory flashFactory, IPropertiesCollectorSettings settings, ILog log)
        {
            this.flashFactory = flashFactory ?? throw new ArgumentNullException(nameof(flashFactory));
            // A null settings object means NeedBeforePreload is treated as false.
            legacyFactory = new LegacyPropertiesCollectorFactory(settings != null && settings.NeedBeforePreload);
            this.log = log ?? new SilentLog();
        }

        public IPropertiesCollector GetCollector(int gfv, IClassificationSnapshot classificationSnapshot, PresentationType presentation, string scenario = null, PropertiesCollectionMode? forceMode = null)
        {
            var mode = forceMode ?? PropertiesCollectionMode.Transition;
            // Both Flash and Transition try compiled rules first. Legacy skips straight to the
            // legacy collector.
            if (mode != PropertiesCollectionMode.Legacy)
            {
                var flashCollector = flashFactory.GetCollector(gfv, classificationSnapshot, presentation, scenario);
                if (flashCollector != null)
                    return flashCollector;
                // Example: with no forced mode and a gfv that has no rules, the flash factory
                // returns null. Mode is Transition, so nothing is thrown, the fallback is logged,
                // and a legacy collector is returned.
                if (mode == PropertiesCollectionMode.Flash)
                    throw new InvalidOperationException($"Для формы {gfv} нет правил сбора свойств");
                log.Info("No flash rules, legacy collector", gfv);
            }
            // Only Fuf maps to legacy Fuf. Every other presentation maps to InnerFuf.
            var legacyPresentation = presentation == PresentationType.Fuf ? LegacyPresentationType.Fuf : LegacyPresentationType.InnerFuf;
            return new LegacyPropertiesCollector(legacyFactory.GetCollector(gfv, classificationSnapshot, legacyPresentation));
        }
    }
}
