/*
 * COM wrapper for the Sfr report DC service. It creates DCs from raw content or from a file and
 * offers check jobs, in addition to the members inherited from DCServiceBase. Raw content from COM
 * passes through ComContentDeserializer into an array. Results return to COM as
 * SfrReportDCDescriptor or JobDescriptor wrappers, and instances come only from Create.
 */
using System.Collections;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("9631520d-57c6-4637-920d-9c3559c9959d")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class SfrReportDCService : DCServiceBase, ISfrReportDCService
    {
        /// <summary>
        /// The same object as the base's service, typed for the Sfr-only members.
        /// </summary>
        private readonly Integration.Services.DCServices.ISfrReportDCService sourceService;

        private SfrReportDCService([JetBrains.Annotations.NotNull]Integration.Services.DCServices.ISfrReportDCService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        public ISfrReportDCDescriptor CreateDCFromContent([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AsAny)]IEnumerable reportContent)
        {
            // The content is fully read into an array before the integration service is called, so
            // a deserialisation failure stops the call before it starts.
            return SfrReportDCDescriptor.Create(sourceService.CreateDCFromContent(ComContentDeserializer.GetContent(reportContent).ToArray()));
        }

        public ISfrReportDCDescriptor CreateDCFromFile(string path)
        {
            return SfrReportDCDescriptor.Create(sourceService.CreateDCFromFile(path));
        }

        public bool CanCheck(string id)
        {
            // Passed through unchanged; CreateCheckJob does not consult this check itself.
            return sourceService.CanCheck(id);
        }

        public Descriptors.IJobDescriptor CreateCheckJob(string id)
        {
            return JobDescriptor.Create(sourceService.CreateCheckJob(id));
        }

        internal static ISfrReportDCService Create([JetBrains.Annotations.NotNull] IService sourceService)
        {
            // Casts the general service; an object of the wrong type makes the cast throw
            // InvalidCastException.
            return new SfrReportDCService((Integration.Services.DCServices.ISfrReportDCService)sourceService);
        }
    }
}
