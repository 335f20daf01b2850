/*
 * COM view of an integration job. The constructor copies the job's text, status, id, action flags
 * and exception, and converts the attached DC through a factory. The one-argument Create supplies
 * a fresh COMDCDescriptorFactory, while the two-argument overload lets a caller pass its own
 * factory. Both end in COMDescriptorsFactory.CreateSafely.
 */
using System;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
[ComVisible(true), ClassInterface(ClassInterfaceType.None), Guid("2AC1F0F0-2DF5-4e45-8112-C7D98A060FBC")]
public class JobDescriptor : IJobDescriptor
{
    private JobDescriptor(ICOMDCDescriptorFactory dcDescriptorFactory, [NotNull] Integration.Descriptors.IJobDescriptor source)
    {
        // The factory is called only when the source has a DC; a job without one leaves
        // DCDescriptor null.
        DCDescriptor = source.DCDescriptor == null ? null : dcDescriptorFactory.CreateDCDescriptor(source.DCDescriptor);
        Text = source.Text;
        Status = source.Status;
        Id = source.Id;
        CanRetry = source.CanRetry;
        CanCancel = source.CanCancel;
        CanSkip = source.CanSkip;
        // The exception object is passed through as it is, not converted to a string.
        Exception = source.Exception;
    }

    public DCDescriptor DCDescriptor { get; private set; }
    public string Text { get; private set; }
    public string Status { get; private set; }
    public string Id { get; private set; }
    public bool CanRetry { get; private set; }
    public bool CanCancel { get; private set; }
    public bool CanSkip { get; private set; }
    public Exception Exception { get; private set; }

    internal static IJobDescriptor Create([CanBeNull] Integration.Descriptors.IJobDescriptor source)
    {
        return Create(new COMDCDescriptorFactory(), source);
    }

    internal static IJobDescriptor Create([NotNull] ICOMDCDescriptorFactory dcDescriptorFactory, [CanBeNull] Integration.Descriptors.IJobDescriptor source)
    {
        return COMDescriptorsFactory.CreateSafely(source, (s) => new JobDescriptor(dcDescriptorFactory, s));
    }
}
}
