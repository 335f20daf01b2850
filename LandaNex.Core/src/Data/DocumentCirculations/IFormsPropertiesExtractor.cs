/*
 * Reads per-form properties by gfv number. Every lookup has a nullable result, so a null must be
 * told apart from false, zero or an empty string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public interface IFormsPropertiesExtractor
    {
        [CanBeNull]
        int? FindAttachmentForProperty(int gfv);
        bool? FindUseAsyncCheckProperty(int gfv);
        bool? FindIgnoreMriCodeCheckProperty(int gfv);
        bool? FindPossibilitySendingProperty(int gfv);
        [CanBeNull]
        string FindEditorsProperty(int gfv);
        /// <summary>
        /// The file size limit depends on the editor as well as on the gfv, and editorName must not
        /// be null.
        /// </summary>
        [CanBeNull]
        string FindFufSizeLimitProperty(int gfv, [NotNull] string editorName);
        [CanBeNull]
        string FindPossibilitySendingMessageProperty(int gfv);
    }
}
