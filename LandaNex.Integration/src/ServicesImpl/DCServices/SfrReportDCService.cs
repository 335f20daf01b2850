/*
 * Creates SFR reports for integration callers, from a file path or from raw byte content, and
 * builds check jobs for reports already stored under an id. Each public method runs its work
 * inside IntergationInvoker.Invoke. Inputs are wrapped in a document proxy, or the report is
 * looked up by id. The work is handed to the SfrCore held by the instance, and the core's result
 * is turned into a descriptor. The same SfrCore instance serves as the base class core and as this
 * class's own field.
 */
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using IService = TelnoVik.GARLENOR.LandaNex.Integration.Services.IService;
using IJobDescriptor = TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.IJobDescriptor;
using ISfrReportDCService = TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices.ISfrReportDCService;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    /// <summary>
    /// ComVisible(false) keeps this class out of the COM type library even when the assembly
    /// exposes other types to COM.
    /// </summary>
    [ComVisible(false)]
    public class SfrReportDCService : DCServiceBase, ISfrReportDCService
    {
        public SfrReportDCService([NotNull] SfrCore sfrCore, IDCCommonCore dcCommonCore, IAccountCore accountCore, IJobQueueManager jobQueueManager)
            : base(sfrCore, dcCommonCore, accountCore, jobQueueManager)
        {
            // The base constructor gets the same instance, so base lookups such as GetDC and the
            // SFR-specific calls here use one core.
            this.sfrCore = sfrCore;
        }

        public override string ServiceName
        {
            // This is a fixed name, returned unchanged on every read.
            get { return "SfrReportDCService"; }
        }

        /// <summary>
        /// Content goes through the same core call as files, through an in-memory document proxy.
        /// </summary>
        public ISfrReportDCDescriptor CreateDCFromContent(byte[] reportContent)
        {
            return IntergationInvoker.Invoke(() =>
                                             {
                                                 var documentProxy = DocumentProxyFactory.Create(reportContent);
                                                 var creationDCResult = sfrCore.CreateDCFromFile(documentProxy);
                                                 // When creation gives no report, the exception from
                                                 // the creation result is thrown instead; the cast
                                                 // assumes the factory makes an SFR descriptor.
                                                 return (ISfrReportDCDescriptor)DCDescriptorFactory.CreateDCDescriptor(creationDCResult.DC ?? throw creationDCResult.Exception);
                                             });
        }

        public ISfrReportDCDescriptor CreateDCFromFile(string path)
        {
            return IntergationInvoker.Invoke(() =>
                                             {
                                                 // The path is only wrapped here, not opened or
                                                 // checked. From this point on, the file path and the
                                                 // content path go through identical steps.
                                                 var documentProxy = DocumentProxyFactory.Create(new File(path));
                                                 var creationDCResult = sfrCore.CreateDCFromFile(documentProxy);
                                                 return (ISfrReportDCDescriptor)DCDescriptorFactory.CreateDCDescriptor(creationDCResult.DC ?? throw creationDCResult.Exception);
                                             });
        }

        public IJobDescriptor CreateCheckJob(string id)
        {
            return IntergationInvoker.Invoke(() =>
                                             {
                                                 // The cast fails when the id belongs to a report of
                                                 // another type.
                                                 var dc = (ISfrReportDC)GetDC(id);
                                                 // The descriptor is built before the core creates
                                                 // the job, so a failing descriptor build stops the
                                                 // call before any job exists.
                                                 var dcDescriptor = DCDescriptorFactory.CreateDCDescriptor(dc);
                                                 // The check job is built for the report that was
                                                 // just found, and its descriptor is made from the
                                                 // same instance.
                                                 return JobDescriptor.Create(sfrCore.CreateCheckJob(dc), dcDescriptor);
                                             });
        }

        /// <summary>
        /// This field is set once in the constructor and is the only core that the three public
        /// methods call.
        /// </summary>
        private readonly SfrCore sfrCore;
    }
}
