/*
 * Has no fields, so the request carries no parameters; it is marked Deserializable.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.OrganizationList
{
    [Deserializable]
    public class Request
    {
    }
}
