using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
    /// <summary>
    /// Пытается определить формат входного потока исходя из признаков
    /// </summary>
    public interface IStatDocumentSmartFactory
    {
        /// <summary>
        /// Detects the format from the stream; may throw when it cannot.
        /// </summary>
        LandaNexStatDocument Create(Stream content);
        LandaNexStatDocument Create([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);
        /// <summary>
        /// Unlike Create, intended for streams whose format may not be recognised.
        /// </summary>
        LandaNexStatDocument CreateSafely(Stream content);
    }
}
