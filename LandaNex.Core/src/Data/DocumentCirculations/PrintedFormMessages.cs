/*
 * Russian user-facing texts for printed-form failures. One covers a report format that has no
 * printed form; the other says a server-prepared form was deleted and must be requested again.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class PrintedFormMessages
    {
        public const string ErrorGfvNotFound = "Подготовка печатной формы для отчета данного формата невозможна.";

        public const string OrderNotFound = @"Печатная форма удалена с сервера.
Печатные формы, подготовленные на сервере, доступны для загрузки в «К-Э Лайт» в течение ограниченного промежутка времени, по истечении которого они удаляются с сервера.
Для получения печатной формы необходимо заново отправить запрос на ее подготовку: выбрать соответствующий отчет и нажать «Подготовить печатную форму».";
    }
}
