namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    /// <summary>
    /// An FSS (4-FSS) report docflow: form version and the sender's FSS registration number.
    /// </summary>
    public class Fss4ReportDocflowDescription : IDocflowDescription
    {
        public Fss4ReportDocflowDescription(string gfv, string registrationNumber)
        {
            Gfv = gfv;
            RegistrationNumber = registrationNumber;
        }

        public string Gfv { get; }

        public string RegistrationNumber { get; }
    }
}
