/*
 * Encodes key/value pairs as a UTF-8 form body joined with "&". Only values are URL-encoded, so
 * ("name", "a b") gives name=a+b, and keys go in unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using RoboContainer.Impl;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class HttpFormUrlEncodedSerializer : IHttpFormUrlEncodedSerializer
    {
        public byte[] Serialize(List<KeyValuePair<string, string>> data)
        {
            var urlEncodedData = data
                .Select(pair => pair.Key + "=" + HttpUtility.UrlEncode(pair.Value, Encoding.UTF8))
                .Join("&");
            return Encoding.UTF8.GetBytes(urlEncodedData);
        }
    }
}
