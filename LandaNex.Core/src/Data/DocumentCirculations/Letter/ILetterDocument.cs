/*
 * Adds to a document a retroconversion flag and a topic, plus a category and a parent letter id,
 * either of which may be null.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    /// <summary>
    /// Сопроводительный документ в инспекцию ФНС
    /// </summary>
    public interface ILetterDocument : IDocument
    {
        bool IsRetroconversion { get; }

        string Topic { get; }

        [CanBeNull]
        string Category { get; }

        [CanBeNull]
        Guid? ParentLetterId { get; }
    }
}
