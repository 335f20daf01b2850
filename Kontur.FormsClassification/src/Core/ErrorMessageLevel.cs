namespace Kontur.FormsClassification.Core
{
    /// <summary>
    /// <see cref="ErrorMessage"/>'s type
    /// </summary>
    public enum ErrorMessageLevel
    {
        /// <summary>
        /// Warning
        /// </summary>
        Warning,

        /// <summary>
        /// Error
        /// </summary>
        Error
    }
}
