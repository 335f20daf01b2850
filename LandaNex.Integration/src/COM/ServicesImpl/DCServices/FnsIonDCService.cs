/*
 * COM wrapper for the Fns Ion DC service. No members are declared here, so COM callers get the
 * send and news-request operations of DCServiceBase. The class is partial, and its typed
 * sourceService field holds the same object that was given to the base.
 */
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("1B550F06-9D37-4f4f-A888-2FE9AFD7601C")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class FnsIonDCService : DCServiceBase, IFnsIonDCService
    {
        /// <summary>
        /// A second reference to the base's service, kept under the Ion-specific interface.
        /// </summary>
        private readonly Integration.Services.DCServices.IFnsIonDCService sourceService;

        private FnsIonDCService([JetBrains.Annotations.NotNull]Integration.Services.DCServices.IFnsIonDCService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        internal static IFnsIonDCService Create([JetBrains.Annotations.NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the service does not implement the
            // integration IFnsIonDCService.
            return new FnsIonDCService((Integration.Services.DCServices.IFnsIonDCService)sourceService);
        }
    }
}
