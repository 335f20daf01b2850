namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    /// <summary>
    /// A PFR report docflow: the recipient PFR office and the sender's registration number there.
    /// </summary>
    public class PfrReportDocflowDescription : IDocflowDescription
    {
        public PfrReportDocflowDescription(string recipient, string registrationNumber)
        {
            Recipient = recipient;
            RegistrationNumber = registrationNumber;
        }

        public string Recipient { get; }

        public string RegistrationNumber { get; }
    }
}
