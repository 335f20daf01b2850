/*
 * Supplies classification resources embedded in an assembly: the constructor picks the assembly,
 * Init reads every resource matching settings.ResourcesPattern, validates the whole set and stores
 * it, and GetResources returns that stored set. Init must run first, since GetResources throws
 * while nothing is stored. The set is loaded once, and OnUpdate discards its handlers, so
 * subscribers are never called.
 */
using System;
using System.Reflection;
using System.Linq;

using Kontur.FormsClassification.Setup;
using Kontur.Forms.Classification.Embedded;
using Vostok.Logging.Abstractions;
using Kontur.FormsClassification.Tools;

namespace Kontur.FormsClassification.Core.ResourceProviders
{
    public class AssemblyResourceProvider : IResourceProvider
    {
        public AssemblyResourceProvider(
            IClassificationSettings settings,
            IResourceValidator resourceValidator,
            ILog log,
            Assembly assembly = null)
        {
            this.settings = settings;
            this.resourceValidator = resourceValidator;
            this.log = log;
            // When no assembly is passed, the one returned by FcAssemblyProvider is used.
            var targetAssembly = assembly ?? new FcAssemblyProvider().Get();
            assemblyResourcesHelper = new AssemblyResourcesHelper(targetAssembly);
        }

        public void Init()
        {
            var resources = assemblyResourcesHelper.GetAllResources(settings.ResourcesPattern);
            var resourceNames = string.Join(",", resources.Select(r => r.Name).ToArray());
            log.InfoIfVerbose(settings, $"{nameof(AssemblyResourceProvider)}. Get all resources: {resourceNames}");

            // Both labels are set to "Assembly" so consumers can tell where this set came from.
            var validResources = new ResourcesIdentified(resources, "Assembly", "Assembly");
            // On failure the exception leaves validResources null, so later GetResources calls
            // keep throwing.
            if (!resourceValidator.Validate(validResources))
                throw new Exception("Resources in assembly is not valid.");

            this.validResources = validResources;
        }

        public IResourcesIdentified GetResources()
        {
            if (validResources == null)
                throw new Exception("Error get resources: call init before.");

            return validResources;
        }

#pragma warning disable CS0067
        public event Action<IResourcesIdentified> OnUpdate { add { } remove { } }
#pragma warning restore CS0067

        private readonly AssemblyResourcesHelper assemblyResourcesHelper;
        private readonly ILog log;
        private readonly IResourceValidator resourceValidator;
        private readonly IClassificationSettings settings;
        private IResourcesIdentified validResources;
    }
}
