namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    // Представление для хранения класса ошибок формата, допустившихся в реальных отписках
    internal class KnownFormatErrors
    {
        /// <summary>
        /// Plain substring replace over the whole string, so the misspelled name is fixed wherever
        /// it appears in the code.
        /// </summary>
        public static string FixFnsFormat(string sourceContent)
        {
            // ПризПеридОтч вместо ПризПериодОтч
            return sourceContent.Replace("ПризПеридОтч", "ПризПериодОтч");
        }
    }
}
