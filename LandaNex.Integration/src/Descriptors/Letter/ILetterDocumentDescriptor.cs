namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter
{
    /// <summary>
    /// Internal contract that is not exposed to COM; the COM descriptor copies its values.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ILetterDocumentDescriptor : IDocumentDescriptor, IIdentifiedEntity
    {
        /// <summary>
        /// This value is copied unchanged into the COM descriptor.
        /// </summary>
        bool IsRetroconversion { get; }

        /// <summary>
        /// Тема письма
        /// </summary>
        [NotNull]
        string Topic { get; }

        /// <summary>
        /// Текст письма
        /// </summary>
        [NotNull]
        string Body { get; }

        /// <summary>
        /// Категория письма
        /// </summary>
        [CanBeNull]
        string Category { get; }

        /// <summary>
        /// ID письма-родителя
        /// </summary>
        [CanBeNull]
        string ParentLetterId { get; }
    }
}
