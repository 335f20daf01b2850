/*
 * Holds the outcome of one registration: an identifier, a success flag and an error text, all
 * fixed at construction and exposed read-only.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
    public class RegistrationProtocol
    {
        public RegistrationProtocol(Guid id, bool success, string errorMessage)
        {
            this.id = id;
            this.success = success;
            this.errorMessage = errorMessage;
        }

        public Guid Id { get { return id; } }
        public bool Success { get { return success; } }
        public string ErrorMessage { get { return errorMessage; } }

        /// <summary>
        /// This empty constructor is private, so outside code can create an instance only through
        /// reflection.
        /// </summary>
        private RegistrationProtocol()
        {
        }

        private Guid id;
        private bool success;
        private string errorMessage;
    }
}
