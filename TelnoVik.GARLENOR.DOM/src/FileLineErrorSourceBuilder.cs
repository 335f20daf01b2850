/*
 * Builds a file line error source whose text is a fixed line label with the stored number filled
 * in; each call yields a new source.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class FileLineErrorSourceBuilder
        : IErrorSourceBuilder
    {
        public FileLineErrorSourceBuilder(int fileLineNumber)
        {
            this.fileLineNumber = fileLineNumber;
        }

        public ErrorSource BuildErrorSource()
        {
            return new FileLineErrorSource(string.Format("Строка: {0}", fileLineNumber));
        }

        private readonly int fileLineNumber;
    }
}
