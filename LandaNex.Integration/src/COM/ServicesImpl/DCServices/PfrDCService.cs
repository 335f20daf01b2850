/*
 * Adapts an integration PFR DC service to COM. Each method turns COM-supplied sequences into typed
 * .NET arguments, calls the wrapped service and converts its result into a COM descriptor:
 * PfrReportDCDescriptor for created DCs and JobDescriptor for check jobs. The typed service is
 * kept in a field for these calls, and the same object is also handed to DCServiceBase. Instances
 * come only from Create, which casts a general IService to the PFR interface.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl.DCServices
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("71002F7F-FDD5-4daf-B69A-3BF787463D3F")]
public class PfrDCService : DCServiceBase, IPfrDCService
{
    private readonly Integration.Services.DCServices.IPfrDCService sourceService;

    private PfrDCService([NotNull] Integration.Services.DCServices.IPfrDCService sourceService)
        : base(sourceService)
    {
        this.sourceService = sourceService;
    }

    public IPfrReportDCDescriptor CreateDC([MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesContents, [MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFileNames, [MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames)
    {
        // Binary contents go through ComContentDeserializer.GetContents and are copied into an
        // array before the call. File name sequences are passed as lazy Cast<string> views, so a
        // non-string element throws InvalidCastException only when the wrapped service enumerates
        // it.
        return PfrReportDCDescriptor.Create(sourceService.CreateDC(ComContentDeserializer.GetContents(bunchesContents).ToArray(), bunchesFileNames.Cast<string>(), attachmentsFileNames.Cast<string>()));
    }

    public IPfrReportDCDescriptor CreateDCFromContents(IEnumerable bunchesContents, IEnumerable bunchesFileNames, IEnumerable attachmentsContents, IEnumerable attachmentsFileNames)
    {
        return PfrReportDCDescriptor.Create(sourceService.CreateDCFromContents(ComContentDeserializer.GetContents(bunchesContents).ToArray(), bunchesFileNames.Cast<string>(), ComContentDeserializer.GetContents(attachmentsContents).ToArray(), attachmentsFileNames.Cast<string>()));
    }

    public IPfrReportDCDescriptor CreateDCFromBase64Contents(IEnumerable bunchesContents, IEnumerable bunchesFileNames, IEnumerable attachmentsContents, IEnumerable attachmentsFileNames, bool contentCompressed)
    {
        // All four sequences are passed as strings, and contentCompressed is forwarded unchanged
        // for the wrapped service to interpret.
        return PfrReportDCDescriptor.Create(sourceService.CreateDCFromBase64Contents(bunchesContents.Cast<string>(), bunchesFileNames.Cast<string>(), attachmentsContents.Cast<string>(), attachmentsFileNames.Cast<string>(), contentCompressed));
    }

    public IPfrReportDCDescriptor CreateDCFromFiles([MarshalAs(UnmanagedType.AsAny)] IEnumerable bunchesFileNames, [MarshalAs(UnmanagedType.AsAny)] IEnumerable attachmentsFileNames)
    {
        return PfrReportDCDescriptor.Create(sourceService.CreateDCFromFiles(bunchesFileNames.Cast<string>(), attachmentsFileNames.Cast<string>()));
    }

    public ICollectionWrapper CreateCheckJobs(string id)
    {
        // Each job is converted with the one-argument JobDescriptor.Create, so every job gets its
        // own COMDCDescriptorFactory; the list is materialized before wrapping.
        return new CollectionWrapper(sourceService.CreateCheckJobs(id).Select(JobDescriptor.Create).ToList());
    }

    public bool CanCheck(string id)
    {
        return sourceService.CanCheck(id);
    }

    internal static IPfrDCService Create([NotNull] Integration.Services.IService sourceService)
    {
        // The cast throws InvalidCastException when the given service does not implement the PFR
        // interface.
        return new PfrDCService((Integration.Services.DCServices.IPfrDCService)sourceService);
    }
}
}
