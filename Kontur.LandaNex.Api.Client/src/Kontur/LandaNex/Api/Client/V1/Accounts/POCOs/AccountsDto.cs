namespace Kontur.LandaNex.Api.Client.V1.Accounts.POCOs
{
    /// <summary>
    /// The accounts of the signed-in certificate.
    /// </summary>
    public class AccountsDto
    {
        public AccountDto[] Accounts { get; set; }
    }
}
