/*
 * The two output kinds of an XSLT transformation. Html is the default value, zero.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt
{
    public enum XsltTransformationType
    {
        Html,
        Text
    }
}
