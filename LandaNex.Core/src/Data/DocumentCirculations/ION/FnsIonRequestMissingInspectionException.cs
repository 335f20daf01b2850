using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Ошибка возникает когда для документооборота не удается определить инспекцию.
    /// </summary>
    public class FnsIonRequestMissingInspectionException : ApplicationException
    {
        /// <summary>
        /// The message is built from the circulation's ToString, so dc should not be null.
        /// </summary>
        public FnsIonRequestMissingInspectionException(IFnsIonDC dc)
            : base(string.Format("Не определена инспекция для документооборота {0}", dc))
        {
        }
    }
}
