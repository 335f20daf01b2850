/*
 * Bundles a request for sent bank messages with the protocol of its processing and the array of
 * per-message descriptions that resulted. All three are fixed at construction and exposed
 * read-only.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentBankMessages
{
    public class SentBankMessagesDescription
    {
        public SentBankMessagesDescription(SentBankMessagesDescriptionRequest request, RequestProcessingProtocol requestProcessingProtocol, SentBankMessageDescription[] sentBankMessageDescriptions)
        {
            this.request = request;
            this.requestProcessingProtocol = requestProcessingProtocol;
            // The array is kept by reference, so later changes a caller makes to its elements show
            // through SentBankMessageDescriptions; null is accepted as is.
            this.sentBankMessageDescriptions = sentBankMessageDescriptions;
        }

        /// <summary>
        /// Leaves all three references null.
        /// </summary>
        private SentBankMessagesDescription() {}

        #region Свойства

        public SentBankMessagesDescriptionRequest Request
        {
            get { return request; }
        }

        public RequestProcessingProtocol RequestProcessingProtocol
        {
            get { return requestProcessingProtocol; }
        }

        public SentBankMessageDescription[] SentBankMessageDescriptions
        {
            get { return sentBankMessageDescriptions; }
        }

        #endregion

        #region Поля

        private SentBankMessagesDescriptionRequest request;
        private RequestProcessingProtocol requestProcessingProtocol;
        private SentBankMessageDescription[] sentBankMessageDescriptions;

        #endregion
    }
}
