/*
 * COM-visible dual interface exposing a letter contact to COM clients: its record id, its contact
 * id, an optional title and whether it is in the address book.
 */
using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors
{
    [ComVisible(true)]
    [Guid("0D6E0444-6542-490e-87B1-5E98140578B0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILetterContactDescriptor
    {
        [NotNull]
        string Id { get; }

        [NotNull]
        string ContactId { get; }

        [CanBeNull]
        string Title { get; }

        bool InAddressBook { get; }
    }
}
