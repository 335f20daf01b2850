/*
 * Contract that reads a string token out of data with a size.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace KE.API.Auth.Token
{
    public interface ITokenParser
    {
        string Parse(IDataWithSize data);
    }
}
