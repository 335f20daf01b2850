/*
 * Request body that DocumentControllerClient.Post serializes for the post-document endpoint. Its
 * DocumentInformation carries the bound organization id, the draft type and the content drive
 * link.
 */
using RoboContainer.Impl;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs
{
    public class DocumentPostingRequestBody
    {
        [NotNull]
        public DocumentInformation DocumentInformation { get; set; }
    }

    public class DocumentInformation
    {
        /// <summary>
        /// Id организации, к которой привязан ДО
        /// </summary>
        public System.Guid BindingOrganizationId { get; set; }
        
        /// <summary>
        /// Тип ДО
        /// </summary>
        public DraftType DraftType { get; set; }
        
        [NotNull]
        public string ContentDriveUri { get; set; }
    }
}
