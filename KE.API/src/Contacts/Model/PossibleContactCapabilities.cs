namespace KE.API.Contacts.Model
{
    /// <summary>
    /// The capabilities of a controlling unit's contact: pension fund or not, active or not.
    /// </summary>
    public static class PossibleContactCapabilities
    {
        public const ContactCapability PfrAndActive = ContactCapability.Pfr | ContactCapability.PriorityNotification;
        public const ContactCapability PfrAndInactive = ContactCapability.Pfr;
        public const ContactCapability NoPfrAndActive = ContactCapability.PriorityNotification;
        public const ContactCapability NoPfrAndInactive = ContactCapability.None;
    }
}
