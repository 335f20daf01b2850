/*
 * Holds the two exceptions DiffRunner raises when no diff tool is found. Each method always throws
 * InvalidOperationException and never returns.
 */
using System;

namespace Kontur.Forms.Flash.Utils.Generators
{
    internal static class ThrowHelper
    {
        public static void ThrowNoDiff()
        {
            throw new InvalidOperationException(
                "There is no diff or kdiff which is accessible from PATH. Please, specify path to diff utility.");
        }

        public static void ThrowDiffCantBeFound(string path)
        {
            throw new InvalidOperationException(
                $"Diff utility {path} cant be found");
        }
    }
}
