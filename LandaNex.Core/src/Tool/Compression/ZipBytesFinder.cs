/*
 * Finds the first occurrence of the zipFileStartBytes signature anywhere in the content and
 * returns the bytes from there to the end as new in-memory data, or null when the signature is
 * absent.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression
{
    public class ZipBytesFinder : IZipBytesFinder
    {
        public IDataWithSize FindIn(IDataWithSize content)
        {
            if(content == null)
                throw new ArgumentNullException(nameof(content));
            var contentBytes = content.ReadAllBytes();
            var index = FindPattern(zipFileStartBytes, contentBytes);
            return index >= 0 ? new MemoryData(contentBytes.Skip(index).ToArray()) : null;
        }

        private int FindPattern(byte[] pattern, byte[] data)
        {
            // The outer bound keeps i + j in range. With 10 data bytes and a 4-byte pattern, for
            // example, i runs from 0 to 6, and data shorter than the pattern skips the loop and
            // returns -1.
            for(var i = 0; i <= data.Length - pattern.Length; i++)
                for(var j = 0; j < pattern.Length; j++)
                {
                    if(data[i + j] != pattern[j])
                        break;
                    if(j == pattern.Length - 1)
                        return i;
                }
            return -1;
        }

        private readonly byte[] zipFileStartBytes = {0x50, 0x4B, 0x3, 0x4};
    }
}
