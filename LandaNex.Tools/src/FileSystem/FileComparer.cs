/*
 * Compares two files byte by byte and reports whether their contents are identical. Identical path
 * strings count as equal without either file being opened.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.FileSystem
{
    public class FileComparer
    {
        public bool CompareFiles(string file1, string file2)
        {
            if(file1 == file2)
                return true;

            using(var stream1 = new FileStream(file1, FileMode.Open, FileAccess.Read))
            using(var stream2 = new FileStream(file2, FileMode.Open, FileAccess.Read))
            {
                // Files of different lengths are unequal without reading any bytes.
                if(stream1.Length != stream2.Length)
                    return false;

                int byte1, byte2;

                do
                {
                    byte1 = stream1.ReadByte();
                    byte2 = stream2.ReadByte();
                }
                while(byte1 == byte2 && byte1 != -1);

                // The loop stops at the first differing byte or when both streams return -1
                // together, which equal lengths guarantee; only the second case gives zero here.
                return (byte1 - byte2) == 0;
            }
        }
    }
}
