/*
 * Exposes an FNS delivery notification to COM as a document descriptor that also carries the id of
 * its parent document.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Fns
{
    [ComVisible(true)]
    [Guid("59A045B4-2697-4a5e-9E67-61B5A12330B1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class FnsDeliveryNotificationDescriptor : DocumentDescriptor, IFnsDeliveryNotificationDescriptor
    {
        /// <summary>
        /// The base constructor runs before the null check below, so it sees the source first.
        /// </summary>
        private FnsDeliveryNotificationDescriptor([NotNull] Integration.Descriptors.Fns.IFnsDeliveryNotificationDescriptor source) : base(source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            ParentDocumentId = source.ParentDocumentId;
        }

        [NotNull]
        public string ParentDocumentId { get; private set; }

        /// <summary>
        /// Returns the concrete type, so callers such as FnsDocumentDescriptorFactory can treat the
        /// result as a DocumentDescriptor.
        /// </summary>
        internal static FnsDeliveryNotificationDescriptor Create([CanBeNull] Integration.Descriptors.Fns.IFnsDeliveryNotificationDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, s => new FnsDeliveryNotificationDescriptor(s));
        }
    }
}
