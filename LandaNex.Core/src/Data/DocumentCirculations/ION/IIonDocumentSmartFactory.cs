/*
 * Builds a LandaNexDocument for ION from a non-null content stream and non-null input properties.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public interface IIonDocumentSmartFactory
    {
        LandaNexDocument Create([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);
    }
}
