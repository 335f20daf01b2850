/*
 * Results of value checks. A plain CheckResult is either success (empty description) or failure
 * with a description and severity. CompoundCheckResult always reports failure and also carries the
 * index of the type that matched. A success built by the public constructor still reports
 * ErrorLevel.Error, so callers should test Succeeded first.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public class CheckResult
    {
        public CheckResult()
        {
            Succeeded = true;
            Description = "";
            ErrorLevel = ErrorLevel.Error;
        }

        public CheckResult(string description, ErrorLevel errorLevel)
        {
            Succeeded = false;
            Description = description;
            ErrorLevel = errorLevel;
        }

        /// <summary>
        /// Appends the value in quotes: description "Bad" and value "x" give `Bad (Значение: "x")`.
        /// </summary>
        public CheckResult(string description, string value, ErrorLevel errorLevel)
            : this(description + " (Значение: \"" + value + "\")", errorLevel)
        {
        }

        /// <summary>
        /// Lets subclasses set Succeeded directly rather than choosing it through a public
        /// constructor.
        /// </summary>
        protected CheckResult(bool succeeded, string description, ErrorLevel errorLevel)
        {
            Succeeded = succeeded;
            Description = description;
            ErrorLevel = errorLevel;
        }

        public bool Succeeded { get; private set; }
        public string Description { get; private set; }
        public ErrorLevel ErrorLevel { get; private set; }

        /// <summary>
        /// Returns a new instance on each access.
        /// </summary>
        public static CheckResult Success
        {
            get { return new CheckResult(); }
        }
    }

    /// <summary>
    /// Succeeded is always false here, whatever TypeNumber holds.
    /// </summary>
    public class CompoundCheckResult : CheckResult
    {
        public CompoundCheckResult(string description, int typeNumber, ErrorLevel errorLevel)
            : base(false, description, errorLevel)
        {
            TypeNumber = typeNumber;
        }

        public int TypeNumber { get; private set; }
    }
}
