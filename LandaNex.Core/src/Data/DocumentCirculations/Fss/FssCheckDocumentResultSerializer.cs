/*
 * Serializer for FssCheckDocumentResult that writes UTF-8 without a byte-order mark, since
 * UTF8Encoding(false) emits no preamble.
 */
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    public class FssCheckDocumentResultSerializer : DocumentSerializer<FssCheckDocumentResult>
    {
        public FssCheckDocumentResultSerializer() : base(null)
        {
            Encoding = new UTF8Encoding(false);
        }
    }
}
