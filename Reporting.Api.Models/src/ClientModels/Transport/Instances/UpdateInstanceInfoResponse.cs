namespace Reporting.Api.Models.ClientModels.Transport.Instances
{
    /// <summary>
    /// Ответ на дополнение информации об экземпляре приложения
    /// </summary>
    public class UpdateInstanceInfoResponse
    {
    }
}
