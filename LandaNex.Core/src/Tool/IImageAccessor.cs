/*
 * Exposes a non-null Icon and five non-null Image properties sized from Small to Huge.
 */
using System.Drawing;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IImageAccessor
    {
        [NotNull]
        Icon Icon { get; }

        [NotNull]
        Image Small { get; }

        [NotNull]
        Image Middle { get; }

        [NotNull]
        Image Large { get; }

        [NotNull]
        Image ExtraLarge { get; }

        [NotNull]
        Image Huge { get; }
    }
}
