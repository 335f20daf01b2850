using System.Text;

namespace LandaNex.Common.Tools.Misc
{
    /// <summary>
    /// Shared text encodings. UTF8 writes no byte-order mark.
    /// </summary>
    public static class Encodings
    {
        public static readonly Encoding UTF8 = new UTF8Encoding(false);
    }
}
