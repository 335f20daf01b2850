using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.Services
{
    /// <summary>
    /// Contact lookup and address-book operations exposed to COM. Collections come back wrapped,
    /// not as .NET generics.
    /// </summary>
    [ComVisible(true)]
    [Guid("867EC2E2-49BD-4279-B589-B9C1CC212E7D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILetterContactService
    {
        /// <summary>
        /// Ищет контакты локально
        /// </summary>
        [NotNull]
        ICollectionWrapper FindContactsByStringLocally([NotNull] string searchCondition);

        /// <summary>
        /// Ищет похожие абонентские ящики
        /// </summary>
        /// <param name="accountID">ИД абонентского ящика, от имени которого выполняется поиск</param>
        [NotNull]
        ICollectionWrapper FindContactsByStringOnServer([NotNull] string accountID, [NotNull] string searchCondition);

        /// <summary>
        /// Ищет контакт локально по Id
        /// </summary>
        [CanBeNull]
        Descriptors.ILetterContactDescriptor FindContactByIdLocally([NotNull] string id);

        /// <summary>
        /// Сохраняет контакт
        /// </summary>
        void SaveContact([NotNull] Descriptors.ILetterContactDescriptor descriptor);

        /// <summary>
        /// Переносит контакт в адресную книгу
        /// </summary>
        void MoveToAddressBook([NotNull] string id);

        /// <summary>
        /// Убирает контакт из адресной книги
        /// </summary>
        void MoveFromAddressBook([NotNull] string id);

        /// <summary>
        /// Идентификатор (имя) сервиса. (Уникально для каждого области применения сервиса)
        /// </summary>
        [NotNull]
        string ServiceName { get; }
    }
}
