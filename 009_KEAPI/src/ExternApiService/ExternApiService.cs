namespace KE.API.ExternApiService
{
    public class ExternApiService
    {
    }
}
