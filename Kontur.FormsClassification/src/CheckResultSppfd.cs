/*
 * An immutable result of a form-period check: WasError marks a failed check, Message holds the
 * text shown, and ErrorLevel gives its severity.
 */
namespace Kontur.FormsClassification
{
    public class CheckResultSppfd
    {
        public CheckResultSppfd(bool wasError, string message, ErrorLevelClassification level)
        {
            this.WasError = wasError;
            this.Message = message;
            this.ErrorLevel = level;
        }

        public bool WasError { get; }
        public string Message { get; }
        public ErrorLevelClassification ErrorLevel { get; }
    }
}
