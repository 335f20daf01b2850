/*
 * Describes a recipient contact for letters, tagged by LetterContactType, with an address-book
 * flag that callers can set and a test of whether the contact matches a text filter.
 */
using System;
using JetBrains.Annotations;
using KE.API.Contacts.Model;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects
{
    public enum LetterContactType
    {
        Fns,
        Pfr,
    }

    public interface ILetterContact
    {
        Guid Id { get; }
        string ContactId { get; }
        string Title { get; }

        /// <summary>
        /// Capability and Enabled are marked Obsolete, so any new use raises a compiler warning.
        /// </summary>
        [Obsolete("Используется только в ИИ. LandaNex-3919")]
        ContactCapability Capability { get; }

        [Obsolete("Используется только в ИИ. LandaNex-3919")]
        bool Enabled { get; }

        bool InAddressBook { get; set; }

        bool IsSuitable(string filter);
    }
}
