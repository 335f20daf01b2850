/*
 * COM wrapper for the Fns DC service. On top of the send and news-request members inherited from
 * DCServiceBase, it creates DCs from raw content, from files and with attachments, and it creates
 * check jobs. Content arriving from COM as untyped enumerables is turned into arrays through
 * ComContentDeserializer before it reaches the integration service. Each created DC is wrapped as
 * an FnsReportDCDescriptor and each job as a JobDescriptor. Create is the only way to build an
 * instance.
 */
using System.Collections;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Services;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("6E8DA082-4837-4600-BE41-A3985395839D")]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FnsDCService : DCServiceBase, IFnsDCService
    {
        /// <summary>
        /// The same object that was given to the base, held under the Fns interface for the
        /// Fns-only calls.
        /// </summary>
        private readonly Integration.Services.DCServices.IFnsDCService sourceService;

        private FnsDCService([JetBrains.Annotations.NotNull]Integration.Services.DCServices.IFnsDCService sourceService)
            : base(sourceService)
        {
            this.sourceService = sourceService;
        }

        public IFnsReportDCDescriptor CreateDC([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.AsAny)]IEnumerable content)
        {
            // The content is read with ComContentDeserializer.GetContent and copied into an array
            // before the source service sees it.
            var rawContent = ComContentDeserializer.GetContent(content).ToArray();
            return FnsReportDCDescriptor.Create(sourceService.CreateDC(rawContent));
        }

        public IFnsReportDCDescriptor CreateDCWithAttachments(IEnumerable content,
                                                              IEnumerable attachmentsContents,
                                                              IEnumerable attachmentsFileNames)
        {
            // The main content and the attachment contents are copied into arrays. The file names,
            // however, are passed as a lazy Cast<string> sequence, so a non-string name throws
            // InvalidCastException only when the source service enumerates it.
            return FnsReportDCDescriptor.Create(
                sourceService.CreateDCWithAttachments(ComContentDeserializer.GetContent(content).ToArray(),
                                                      ComContentDeserializer.GetContents(attachmentsContents).ToArray(), attachmentsFileNames.Cast<string>()));
        }

        public IFnsReportDCDescriptor CreateDCFromFile(string path)
        {
            return FnsReportDCDescriptor.Create(sourceService.CreateDCFromFile(path));
        }

        public IFnsReportDCDescriptor CreateDCFromFiles(string path, IEnumerable attachmentsFileNames)
        {
            // The attachment names are passed lazily here too, cast to string only on enumeration.
            return FnsReportDCDescriptor.Create(sourceService.CreateDCFromFiles(path, attachmentsFileNames.Cast<string>()));
        }

        public Descriptors.IJobDescriptor CreateCheckJob(string id)
        {
            // Takes a DC id, as CreateAsyncCheckJob does. CreateRetrieveCheckResultsJob below
            // takes an account id instead.
            return JobDescriptor.Create(sourceService.CreateCheckJob(id));
        }

        public Descriptors.IJobDescriptor CreateAsyncCheckJob(string id)
        {
            return JobDescriptor.Create(sourceService.CreateAsyncCheckJob(id));
        }

        public Descriptors.IJobDescriptor CreateRetrieveCheckResultsJob(string accountId)
        {
            return JobDescriptor.Create(sourceService.CreateRetrieveCheckResultsJob(accountId));
        }

        public bool CanCheck(string id)
        {
            // The answer comes straight from the source service with no wrapping.
            return sourceService.CanCheck(id);
        }

        internal static IFnsDCService Create([JetBrains.Annotations.NotNull] IService sourceService)
        {
            // The cast throws InvalidCastException when the service is not an integration
            // IFnsDCService.
            return new FnsDCService((Integration.Services.DCServices.IFnsDCService)sourceService);
        }
    }
}
