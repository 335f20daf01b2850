using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns
{
    /// <summary>
    /// Описывает извещение о доставке документа.
    /// </summary>
    [ComVisible(false)]
    public interface IFnsDeliveryNotificationDescriptor : IDocumentDescriptor
    {
        /// <summary>
        /// Возвращает идентификатор родительского документа.
        /// </summary>
        string ParentDocumentId
        {
            // ParentDocumentId names the document this notice confirms. It is never null.
            [NotNull]
            get;
        }
    }
}
