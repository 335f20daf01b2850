/*
 * Declares the two transaction types of client registration, a request and a result, each built
 * with the owning DCType that the TransactionTypes base constructor stores.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
    public class ClientsRegistrationTransactionTypes : TransactionTypes
    {
        public ClientsRegistrationTransactionTypes(DCType dcType) : base(dcType)
        {
            // DCType is the inherited property, already set by base(dcType) before this body runs.
            RegistrationRequest = new TransactionType("RegistrationRequest", true, DCType, true);
            RegistrationResult = new TransactionType("RegistrationResult", true, DCType, true);
        }

        public readonly TransactionType RegistrationRequest;
        public readonly TransactionType RegistrationResult;
    }
}
