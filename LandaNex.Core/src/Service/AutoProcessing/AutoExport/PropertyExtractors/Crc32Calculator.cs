/*
 * Computes a CRC-32 over a document content's stored data. Zip-compressed content goes to
 * DotNetZipCompression.GetCRC32, and any other content to Ionic's CRC32 over the raw stream.
 */
using System.IO;
using Ionic.Crc;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Compression;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    internal class Crc32Calculator : ICrc32Calculator
    {
        private readonly DotNetZipCompression dotNetZipCompression = new DotNetZipCompression();

        public int GetCrc32(IDocumentContent content)
        {
            // The using block disposes the data stream after either branch returns.
            using(Stream stream = content.GetData().GetStream())
            {
                if(content.Compression == DocumentContentCompression.Zip)
                {
                    return dotNetZipCompression.GetCRC32(stream);
                }
                return new CRC32().GetCrc32(stream);
            }
        }
    }
}
