namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    /// <inheritdoc />
    /// <summary>
    /// Исключение, выбрасываемое при попытке сохранения запрещённой формы отчётности ФНС.
    /// </summary>
    public class WrongFnsReportException : System.Exception
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public WrongFnsReportException()
        {
        }
    }
}
