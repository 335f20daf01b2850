/*
 * Adapts a service-side letter container descriptor into a COM-visible object, copying its values
 * once at construction so that later reads do not go back to the source. Each source document is
 * turned into a typed COM descriptor by LetterDocumentDescriptorFactory and handed to the base
 * class through the Documents override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Letter
{
    [ComVisible(true)]
    [Guid("43048A64-5822-4583-A379-CAFC8583E0E1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LetterDCDescriptor : DCDescriptor, COM.Descriptors.Letter.ILetterDCDescriptor
    {
        private readonly ICollection<DocumentDescriptor> documentDescriptors;

        private LetterDCDescriptor([NotNull] LandaNex.Integration.Descriptors.Letter.ILetterDCDescriptor source)
            : base(source)
        {
            // ToList makes the conversion run once, here. Documents for which the factory returns
            // null are dropped, so this list can be shorter than the source's.
            documentDescriptors = source.GetDocuments()
                .Select(document => LetterDocumentDescriptorFactory.Create(document))
                .Where(descriptor => descriptor != null)
                .ToList();
            CanReply = source.CanReply;
            ReceiveTime = COMDateTimeRepresentation.ToCanonicalString(source.ReceiveTime);
            LetterDirection = source.LetterDirection;
            CounterParty = LetterContactDescriptor.Create(source.CounterParty);
        }

        public bool CanReply { get; private set; }

        [CanBeNull]
        public string ReceiveTime { get; private set; }

        [NotNull]
        public string LetterDirection { get; private set; }

        [NotNull]
        public COM.Descriptors.ILetterContactDescriptor CounterParty { get; private set; }

        /// <summary>
        /// The constructor is private, so instances are built only through this method.
        /// </summary>
        internal static LetterDCDescriptor Create([CanBeNull] LandaNex.Integration.Descriptors.Letter.ILetterDCDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, s => new LetterDCDescriptor(s));
        }

        protected override ICollection<DocumentDescriptor> Documents
        {
            get { return documentDescriptors; }
        }
    }
}
