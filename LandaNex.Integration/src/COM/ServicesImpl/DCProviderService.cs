/*
 * Exposes a DC provider service to COM by wrapping the integration-layer service that has the same
 * role. The service name and DC count pass straight through. DCs returned by a paged lookup or an
 * id lookup are converted into COM descriptors by COMDCDescriptorFactory. Instances are built only
 * through Create, which casts a general IService to the integration interface.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("BF0BA6AF-454C-4af8-9485-4815DEB052AA")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DCProviderService : COM.Services.IDCProviderService
    {
        /// <summary>
        /// The wrapped integration service, which every member delegates to.
        /// </summary>
        private readonly Integration.Services.IDCProviderService sourceService;

        private DCProviderService([JetBrains.Annotations.NotNull]Integration.Services.IDCProviderService sourceService)
        {
            this.sourceService = sourceService;
        }

        public string ServiceName { get { return sourceService.ServiceName; } }

        public int GetAllDCsCount()
        {
            return sourceService.GetAllDCsCount();
        }

        [JetBrains.Annotations.NotNull]
        public ICollectionWrapper GetDCs(int start, int count)
        {
            // The page is materialised with ToList before wrapping, so the wrapper holds converted
            // descriptors rather than a lazy query. A new factory is created for each element.
            return new CollectionWrapper(
                sourceService.GetDCs(start, count)
                             .Select(dc => new COMDCDescriptorFactory().CreateDCDescriptor(dc))
                             .ToList());
        }

        public DCDescriptor FindDCById([JetBrains.Annotations.NotNull] string id)
        {
            // A null from the source means no DC has this id, and null is returned to COM in place
            // of a descriptor.
            var dcDescriptor = sourceService.FindDCById(id);
            return dcDescriptor == null ? null : new COMDCDescriptorFactory().CreateDCDescriptor(dcDescriptor);
        }

        internal static COM.Services.IDCProviderService Create([JetBrains.Annotations.NotNull] IService sourceService)
        {
            // If sourceService does not implement the integration IDCProviderService, this cast
            // throws InvalidCastException.
            return new DCProviderService((Integration.Services.IDCProviderService)sourceService);
        }
    }
}
