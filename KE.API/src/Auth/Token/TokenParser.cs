using System.Xml.Linq;

using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Auth.Token
{
    /// <summary>
    /// The token is the text of the response's root element.
    /// </summary>
    public class TokenParser : ITokenParser
    {
        public string Parse(IDataWithSize data)
        {
            using (var stream = data.GetStream())
                return XDocument.Load(stream).Root.Value.Trim();
        }
    }
}
