/*
 * Document for an attachment's check result, with a public parameterless constructor and a content
 * type always reported as Unknown.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns
{
    public class ReportAttachmentProviderProtocol : Document
    {
        public ReportAttachmentProviderProtocol()
        {
        }

        public override string UserType => "Результат проверки приложения";

        protected override ContentType GetContentType()
        {
            return ContentType.Unknown;
        }
    }
}
