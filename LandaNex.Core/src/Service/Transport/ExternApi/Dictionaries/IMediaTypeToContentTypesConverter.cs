/*
 * Maps between ContentType values and media type names; producing a name takes a file name as well
 * as the content type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

    public interface IMediaTypeToContentTypesConverter
    {
        string GetMediaTypeName(ContentType contentType, string fileName);

        ContentType GetContentType(string mediaTypeName);
    }
}
