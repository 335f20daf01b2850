/*
 * Lists the four document kinds of the GNIVC report circulation, each bound to the given DCType
 * and fixed in a public readonly field: a closed Plain866 report, an open Plain1251 confirmation,
 * a closed Plain1251 protocol and a closed Xml notification.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.GnivcReport
{
    public class GnivcReportDocumentTypes : DocumentTypes
    {
        public GnivcReportDocumentTypes(DCType dcType)
        {
            this.Report = new DocumentType(dcType, "report", DocumentContentTypes.Plain866, isOpen: false);
            this.Confirmation = new DocumentType(dcType, "confirmation", DocumentContentTypes.Plain1251, isOpen: true);
            this.Protocol = new DocumentType(dcType, "protocol", DocumentContentTypes.Plain1251, false);
            this.Notification = new DocumentType(dcType, "notification", DocumentContentTypes.Xml, false);
        }

        public readonly DocumentType Report;
        public readonly DocumentType Confirmation;
        public readonly DocumentType Protocol;
        public readonly DocumentType Notification;
    }
}
