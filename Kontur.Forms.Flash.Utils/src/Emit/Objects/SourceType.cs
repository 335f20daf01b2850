/*
 * Where a generated object's field value is loaded from.
 */
namespace Kontur.Forms.Flash.Utils.Emit.Objects
{
    public enum SourceType
    {
        Out,
        Self
    }
}
