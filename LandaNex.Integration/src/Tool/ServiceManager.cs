/*
 * Indexes services by ServiceName and looks them up by name, returning null for unknown names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Tool
{
    [ComVisible(false)]
    public class ServiceManager
    {
        private readonly IDictionary<string, IService> servicesDictionary;

        [ContainerConstructor]
        public ServiceManager([NotNull] IEnumerable<IService> services)
        {
            // ToDictionary throws ArgumentException if two services share a name.
            this.servicesDictionary = services.ToDictionary(service => service.ServiceName);
        }

        [NotNull]
        public ICollection<string> GetAvailableServices()
        {
            // Returns the dictionary's own key collection rather than a copy.
            return servicesDictionary.Keys;
        }

        [CanBeNull]
        public IService GetService([NotNull] string serviceName)
        {
            IService service;

            // The dictionary lookup throws ArgumentNullException for a null name.
            return !servicesDictionary.TryGetValue(serviceName, out service)
                ? null
                : service;
        }
    }
}
