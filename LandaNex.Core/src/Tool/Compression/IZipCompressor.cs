/*
 * An internal zip writer that adds named entries from streams and, being IDisposable, should be
 * disposed.
 */
using JetBrains.Annotations;
using System;
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    internal interface IZipCompressor : IDisposable
    {
        void AddEntry([NotNull] string name, [NotNull] Stream entryStream);
    }
}
