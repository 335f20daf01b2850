/*
 * Builds a COM-visible attachment descriptor from a source attachment, adding FileName and
 * AttachmentType to what the DocumentDescriptor base takes from the same source. Both values are
 * read once in the constructor and kept in properties with private setters, so the object is a
 * fixed copy of those source values. The static Create passes a possibly null source to
 * COMDescriptorsFactory.CreateSafely, with a lambda that calls the protected constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns
{
    [Guid("0E9AC2C0-FC4A-46E7-9210-5F0C1BF2E055")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FnsReportAttachmentDescriptor : DocumentDescriptor, COM.Descriptors.Fns.IFnsReportAttachmentDescriptor
    {
        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        protected FnsReportAttachmentDescriptor(
            [NotNull] IFnsReportAttachmentDescriptor source)
            : base(source)
        {
            // The base constructor has already run with source by this point, so this check only
            // guards the two reads below.
            if(source == null)
                throw new ArgumentNullException("source");
            FileName = source.FileName;
            AttachmentType = source.AttachmentType;
        }

        [NotNull]
        public string FileName { get; private set; }

        [NotNull]
        public string AttachmentType { get; private set; }

        internal static FnsReportAttachmentDescriptor Create(
            [CanBeNull] IFnsReportAttachmentDescriptor source)
        {
            return COMDescriptorsFactory
                .CreateSafely(source, s => new FnsReportAttachmentDescriptor(s));
        }
    }
}
