/*
 * Service-side letter contact, not exposed to COM, whose identifier comes from IIdentifiedEntity.
 */
namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILetterContactDescriptor : IIdentifiedEntity
    {
        [NotNull]
        string ContactId { get; }

        [CanBeNull]
        string Title { get; }

        bool InAddressBook { get; }
    }
}
