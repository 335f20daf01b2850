/*
 * Copies a letter contact's fields into an immutable descriptor at construction. The Guid Id
 * becomes a string through ToNumericString, and the capability enum is stored as its int value.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
    internal class LetterContactDescriptor : ILetterContactDescriptor
    {
        private LetterContactDescriptor([NotNull] ILetterContact source)
        {
            Title = source.Title;
            InAddressBook = source.InAddressBook;
            Id = source.Id.ToNumericString();
            ContactId = source.ContactId;
            Enabled = source.Enabled;
            // Storing the capability as an int lets the service cast it back to ContactCapability
            // when it rebuilds a contact in SaveContact.
            LetterCapability = (int)source.Capability;
        }

        public string ContactId { get; private set; }

        public string Title { get; private set; }

        public bool InAddressBook { get; private set; }

        /// <summary>
        /// Enabled and LetterCapability are internal, so the services read them through a cast to
        /// this concrete class.
        /// </summary>
        internal bool Enabled { get; private set; }
        
        internal int LetterCapability { get; private set; }
        public string Id { get; private set; }


        public static ILetterContactDescriptor Create([CanBeNull] ILetterContact source)
        {
            return DescriptorsFactory.CreateSafely(source, s => new LetterContactDescriptor(s));
        }
    }
}
