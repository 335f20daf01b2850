using System;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    /// <summary>
    /// Extends the COM exception interface with a deferred error handler.
    /// </summary>
    public interface IProcessErrorAfterJobException : System.Runtime.InteropServices._Exception
    {
        /// <remarks>
        ///  Вызывается только при сильных ошибках, когда разбирательство с причинами невыполнения задания
        ///  и предложение пользователю решений следует выполнить после завершения контекста.
        ///  При вызове текущий контекст еще не был завершен, но следует считать его уже недоступным.
        ///  Таким образом, при этом вызове лишь в редких случаях следует использовать переданый контекст.
        ///  В реализации таких заданий используется пользовательская очередь событий, в которую добавляется обработчик.
        ///  Обработчик, в свою очередь, исполняется уже после штатного завершения контекста (например, шлюза), контролируемого менеджером потока.
        /// </remarks>
        Action<ISessionContainer> ProcessErrorWithTransaction { get; }
    }
}
