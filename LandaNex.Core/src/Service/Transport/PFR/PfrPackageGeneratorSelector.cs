/*
 * Resolves the package generator object for a document circulation in two steps. The detector
 * names a generator Type, and a lookup table keyed by the runtime type of each injected generator
 * turns that Type into an instance. The table is built lazily on first use and then reused for
 * every call, so the injected array should not change after construction. If the detected Type
 * matches no injected generator, selection fails with an exception instead of returning null.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using LandaNex.Common.Tools.Extensions;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.PFR
{
    public class PfrPackageGeneratorSelector : IPfrPackageGeneratorSelector
    {
        public PfrPackageGeneratorSelector(
            [NotNull] IPfrPackageGeneratorDetector generatorDetector,
            [NotNull] IPfrPackageGenerator[] packageGenerators)
        {
            this.generatorDetector = generatorDetector ?? throw new ArgumentNullException(nameof(generatorDetector));
            this.packageGenerators = packageGenerators ?? throw new ArgumentNullException(nameof(packageGenerators));
        }

        /// <summary>
        /// Matching needs exact type equality, so a generator that subclasses the detected type is
        /// not found, and the ArgumentException names the circulation's type and id.
        /// </summary>
        public IPfrPackageGenerator SelectFor(IDC dc)
        {
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            var selectedGenerator = Map.GetOrDefault(generatorDetector.DetectFor(dc));
            if (selectedGenerator == null)
            {
                throw new ArgumentException($"Не смогли найти подходящий генератор пакетов ДО '{dc.DCType}' с идентификатором '{dc.Id}'");
            }

            return selectedGenerator;
        }

        private IDictionary<Type, IPfrPackageGenerator> CreateMap()
        {
            var result = new Dictionary<Type, IPfrPackageGenerator>();

            foreach (var packageGenerator in packageGenerators)
            {
                // If two generators share a runtime type, the later one in the array replaces the
                // earlier one.
                result[packageGenerator.GetType()] = packageGenerator;
            }

            return result;
        }

        /// <summary>
        /// Double-checked lazy initialization. The unlocked check skips the lock once the map
        /// exists, and the second check inside the lock stops two threads that both saw null from
        /// each building a map.
        /// </summary>
        private IDictionary<Type, IPfrPackageGenerator> Map
        {
            get
            {
                if (map == null)
                {
                    lock (lockObject)
                    {
                        if (map == null)
                        {
                            map = CreateMap();
                        }
                    }
                }

                return map;
            }
        }

        private readonly IPfrPackageGeneratorDetector generatorDetector;

        private readonly IPfrPackageGenerator[] packageGenerators;

        /// <summary>
        /// Stays null until Map is first read.
        /// </summary>
        private IDictionary<Type, IPfrPackageGenerator> map;

        private readonly object lockObject = new object();
    }
}
