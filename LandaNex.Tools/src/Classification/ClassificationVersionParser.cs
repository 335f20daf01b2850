/*
 * Reads a data item's whole stream as text and parses it as a System.Version, for example "1.2.3";
 * the stream is disposed through its reader.
 */
using System;
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class ClassificationVersionParser : IClassificationVersionParser
    {
        public Version Parse(IData data)
        {
            using (var reader = new StreamReader(data.GetStream()))
            {
                return new Version(reader.ReadToEnd());
            }
        }
    }
}
