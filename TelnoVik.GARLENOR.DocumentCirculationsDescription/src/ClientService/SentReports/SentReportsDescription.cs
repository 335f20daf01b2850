/*
 * Immutable holder for the answer to a sent-reports query: the original request, its processing
 * protocol and one description per sent report.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports
{
    public class SentReportsDescription
    {
        public SentReportsDescription(SentReportsDescriptionRequest request, RequestProcessingProtocol requestProcessingProtocol, SentReportDescription[] sentReportDescriptions)
        {
            this.request = request;
            this.requestProcessingProtocol = requestProcessingProtocol;
            this.sentReportDescriptions = sentReportDescriptions;
        }

        public SentReportsDescriptionRequest Request { get { return request; } }
        public RequestProcessingProtocol RequestProcessingProtocol { get { return requestProcessingProtocol; } }
        /// <summary>
        /// Returns the stored array itself, so a caller can still change its elements.
        /// </summary>
        public SentReportDescription[] SentReportDescriptions { get { return sentReportDescriptions; } }

        /// <summary>
        /// Leaves all three fields null. With no setters, only code that writes private fields
        /// directly can fill such an instance.
        /// </summary>
        private SentReportsDescription() { }
        private SentReportsDescriptionRequest request;
        private RequestProcessingProtocol requestProcessingProtocol;
        private SentReportDescription[] sentReportDescriptions;
    }
}
