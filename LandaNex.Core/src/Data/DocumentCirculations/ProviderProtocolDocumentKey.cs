/*
 * Pairs a checked document's type with its filename, exposing the tuple items under those names.
 */
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    internal class ProviderProtocolDocumentKey : LandaNexTuple<string, string>
    {
        public ProviderProtocolDocumentKey(string documentType, string filename)
            : base(documentType, filename)
        {
        }

        public string DocumentType { get { return Item1; } }
        public string Filename { get { return Item2; } }
    }
}
