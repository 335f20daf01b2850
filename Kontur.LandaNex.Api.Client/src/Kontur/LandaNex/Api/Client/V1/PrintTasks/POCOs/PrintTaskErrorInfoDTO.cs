namespace Kontur.LandaNex.Api.Client.V1.PrintTasks.POCOs
{
    /// <summary>
    /// Why a print task failed; ErrorCode is the server's code (e.g. "ResolveFailed", "DriveContentNotFound").
    /// </summary>
    public class PrintTaskErrorInfoDTO
    {
        public string ErrorCode { get; set; }

        public string Message { get; set; }

        public override string ToString()
        {
            return $"{ErrorCode}: {Message}";
        }
    }
}
