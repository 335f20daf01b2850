namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    /// <summary>Генератор имени файла отчета</summary>
    public interface IFssReportFilenameGenerator
    {
        /// <summary>Возвращает имя файла для сохранения 'как'</summary>
        /// <param name="extension">расширение файла, .zip или .xml(по умолчанию)</param>
        string GetFilenameForSaving(IFssReportDocument fssReportDocument, string extension = "xml");

        /// <summary>Возвращает имя файла для отправки. Расширение .zkdl</summary>
        string GetFilenameForSend(IFssReportDocument fssReportDocument);
    }
}
