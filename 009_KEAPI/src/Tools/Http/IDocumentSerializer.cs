using System.Text;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Tools.Http
{
    /// <summary>
    /// Turns a document of type T into its XML bytes and back.
    /// </summary>
    public interface IDocumentSerializer<T>
    {
        byte[] Serialize(T document);

        T DeSerialize(IData data, Encoding encoding = null);

        T DeSerialize(byte[] data, Encoding encoding = null);
    }
}
