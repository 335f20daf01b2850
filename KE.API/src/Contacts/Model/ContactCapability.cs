using System;

namespace KE.API.Contacts.Model
{
    /// <summary>
    /// What a letter contact can do. PriorityNotification marks a contact that takes letters (an active one).
    /// </summary>
    [Flags]
    public enum ContactCapability
    {
        None = 0,
        PriorityNotification = 1,
        MNSInspection = 2,
        Pfr = 4
    }
}
