/*
 * Editing outcomes. EditorExpired is 0, so an unset value reads as EditorExpired.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.LandaNexWebEditorTasks
{
    public enum DocumentEditingCompletionStatus
    {
        EditorExpired,

        DocumentEdited,

        EditingCancelled
    }
}
