/*
 * A fluent builder that holds one local settings object. Start creates it with a required log,
 * WithBuiltClassificationFromDirectory sets the resource path, and Build assembles the snapshot
 * builder, validator and resource providers into a classification provider.
 */
using System;

using Kontur.FormsClassification.Core.ResourceProviders;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Core
{
    /// <summary>
    /// Builds a classification provider that reads the resources from a local directory and falls back to
    /// the resources built into the library when the directory holds none.
    /// </summary>
    public class ClassificationProviderBuilder
    {
        /// <summary>
        /// The constructor is private, so Start is the only entry point, and a null log fails there
        /// at once.
        /// </summary>
        private ClassificationProviderBuilder(ILog log)
        {
            this.log = log ?? throw new ArgumentNullException(nameof(log));
        }

        public static ClassificationProviderBuilder Start(ILog log)
        {
            return new ClassificationProviderBuilder(log);
        }

        public ClassificationProviderBuilder WithBuiltClassificationFromDirectory(string resourcesDirectory)
        {
            // The path list is replaced by this single directory. A second call keeps only the
            // last directory, and without any call the defaults of CreateLocal stay in place.
            settings.ResourcesDefaultPath = new[] {resourcesDirectory};
            return this;
        }

        public IClassificationProvider Build()
        {
            // One snapshot builder is shared by the validator and the returned provider. The same
            // validator checks the resources of both the file-system provider and the assembly
            // provider.
            var snapshotBuilder = new ClassificationSnapshotBuilder(settings, log);
            var validator = new ResourceValidator(snapshotBuilder);
            // The file-system provider is passed before the assembly provider.
            var resourceProvider = new LocalResourceProvider(settings,
                                                             new FileSystemResourceProvider(settings, validator, log),
                                                             new AssemblyResourceProvider(settings, validator, log),
                                                             log);
            return new ClassificationProvider(resourceProvider, snapshotBuilder);
        }

        private readonly ClassificationSettingsInMemory settings = ClassificationSettingsInMemory.CreateLocal();
        private readonly ILog log;
    }
}
