namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService
{
    /// <summary>
    /// Протокол обработки (un)sharedcert или запроса.
    /// </summary>
    public class RequestProcessingProtocol
    {
        // для ускорения десериализации
        private RequestProcessingProtocol()
        {
        }

        /// <summary>
        /// Протокол успешной обработки запроса.
        /// </summary>
        /// <returns>Протокол успешной обработки.</returns>
        public static RequestProcessingProtocol CreateSuccessfulProtocol()
        {
            // Success always carries this fixed message.
            return new RequestProcessingProtocol(true, "Запрос обработан успешно");
        }

        /// <summary>
        /// Протокол неуспешной обработки запроса.
        /// </summary>
        /// <param name="errorMessage">Описание ошибки.</param>
        /// <returns>Протокол неуспешной обработки.</returns>
        public static RequestProcessingProtocol CreateFailureProtocol(string errorMessage)
        {
            // The message is taken as given and may be null or empty.
            return new RequestProcessingProtocol(false, errorMessage);
        }

        /// <summary>
        /// Признак успеха.
        /// </summary>
        public bool Successful
        {
            get { return successful; }
        }

        /// <summary>
        /// Cообщение о результате обработки.
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Private so protocols are made only through the two factory methods.
        /// </summary>
        private RequestProcessingProtocol(bool successful, string message)
        {
            this.successful = successful;
            this.message = message;
        }

        private bool successful;
        private string message;
    }
}
