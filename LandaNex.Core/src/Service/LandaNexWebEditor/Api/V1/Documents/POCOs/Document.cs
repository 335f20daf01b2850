using RoboContainer.Impl;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexWebEditor.Api.V1.Documents.POCOs
{
    /// <summary>
    /// Response of both post and get calls; EditorUri is the browser link opened for the user.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Id созданного черновика ДО
        /// </summary>
        public System.Guid Id { get; set; }
        
        /// <summary>
        /// Статус редактирования ДО
        /// </summary>
        public DocumentEditingStatus EditingStatus { get; set; }
        
        /// <summary>
        /// Ссылка в браузер
        /// </summary>
        [NotNull]
        public string EditorUri { get; set; }
        
        /// <summary>
        /// Ссылка в драйв
        /// </summary>
        [NotNull]
        public string ContentDriveUri { get; set; }
    }
}
