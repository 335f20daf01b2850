/*
 * The side a pad operation works on: left or right.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal enum PadOperationKind
    {
        Left,
        Right
    }
}
