/*
 * Caches one compiled collector per gfv. It looks up rules first by the gfv itself and then by the
 * format returned by GetGF. It drops the whole cache whenever the resource provider raises
 * OnUpdate. Each request gets a fresh wrapper around the shared compiled rules, carrying that
 * request's snapshot, presentation and scenario.
 */
using System;
using System.Collections.Concurrent;

using Kontur.Forms.PropertiesCollector.Mechanics;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Tools;

using Vostok.Logging.Abstractions;

namespace Kontur.Forms.PropertiesCollector.Modules
{
    /// <summary>
    /// Compiles the collecting rules of a form (the resource named by its gfv, else by its format)
    /// once and keeps them until the resources change. A form without rules gets no collector.
    /// </summary>
    public class FlashPropertiesCollectorFactory : IFlashPropertiesCollectorFactory
    {
        private readonly IPropertiesCollectorResourceProvider resourceProvider;
        private readonly ILog log;
        /// <summary>
        /// Lazy makes the compile run once for the stored entry even when several threads ask for
        /// the same gfv. A null result is cached as well, so a form without rules is not looked up
        /// again until the next update. With the default Lazy mode, a compile exception is cached
        /// too and rethrown until the cache is cleared.
        /// </summary>
        private readonly ConcurrentDictionary<int, Lazy<XmlPropertiesCollector>> collectors = new ConcurrentDictionary<int, Lazy<XmlPropertiesCollector>>();

        public FlashPropertiesCollectorFactory(IPropertiesCollectorResourceProvider resourceProvider, ILog log)
        {
            this.resourceProvider = resourceProvider ?? throw new ArgumentNullException(nameof(resourceProvider));
            this.log = log ?? new SilentLog();
            // Clearing only affects later calls. Collectors already returned keep the rules they
            // were built with.
            resourceProvider.OnUpdate += () => collectors.Clear();
        }

        public IPropertiesCollector GetCollector(int gfv, IClassificationSnapshot classificationSnapshot, PresentationType presentation, string scenario)
        {
            // The key is the gfv alone. Snapshot, presentation and scenario do not affect the
            // cached rules, only the wrapper.
            var collector = collectors.GetOrAdd(gfv, id => new Lazy<XmlPropertiesCollector>(() => Compile(id))).Value;
            return collector == null ? null : new FlashPropertiesCollector(collector, classificationSnapshot, gfv, presentation, scenario);
        }

        private XmlPropertiesCollector Compile(int gfv)
        {
            // The resource named by the gfv's decimal text wins. If it is missing, the resource
            // named by gfv.GetGF() is tried.
            var rules = resourceProvider.Get(gfv.ToString()) ?? resourceProvider.Get(gfv.GetGF().ToString());
            if (rules == null)
                return null;
            log.Info("Compiling properties collector " + rules.Name, gfv);
            return XmlPropertiesCollector.Create(new[] {rules});
        }
    }
}
