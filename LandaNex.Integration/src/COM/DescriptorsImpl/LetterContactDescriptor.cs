/*
 * Copies a service-side letter contact into a COM-visible object whose read-only properties are
 * set once at construction.
 */
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl
{
    [ComVisible(true)]
    [Guid("E7D112A5-F577-48fd-8B0C-A586CD99456D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class LetterContactDescriptor : ILetterContactDescriptor
    {
        private LetterContactDescriptor([NotNull] Integration.Descriptors.ILetterContactDescriptor source)
        {
            Title = source.Title;
            InAddressBook = source.InAddressBook;
            Id = source.Id;
            ContactId = source.ContactId;
            // Enabled and LetterCapability are read through a cast to the concrete service class,
            // so a source that is any other implementation of the service interface throws
            // InvalidCastException here.
            Enabled = ((Integration.DescriptorsImpl.LetterContactDescriptor)source).Enabled;
            LetterCapability = ((Integration.DescriptorsImpl.LetterContactDescriptor)source).LetterCapability;
        }

        public string ContactId { get; }
        public string Title { get; }
        public bool InAddressBook { get; }
        public string Id { get; }

        internal static ILetterContactDescriptor Create([CanBeNull] Integration.Descriptors.ILetterContactDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new LetterContactDescriptor(sourceCur));
        }

        /// <summary>
        /// These two are internal, so code in this assembly can read them but COM clients cannot
        /// reach them through the interface.
        /// </summary>
        internal bool Enabled { get; }
        internal int LetterCapability { get; }
    }
}
