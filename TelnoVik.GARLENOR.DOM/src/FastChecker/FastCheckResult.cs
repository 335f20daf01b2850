/*
 * Carries the outcome of a fast check in one of two shapes: an error log plus collected properties
 * with IsApplicable true, or, through NotApplicable, nulls with IsApplicable false. Callers must
 * test IsApplicable before using ErrorLog or Properties.
 */
namespace TelnoVik.GARLENOR.DOM.FastChecker
{
    public class FastCheckResult
    {
        public FastCheckResult(ErrorLog errorLog, PropertiesCollection properties)
        {
            ErrorLog = errorLog;
            Properties = properties;
            IsApplicable = true;
        }

        private FastCheckResult()
        {
            ErrorLog = null;
            Properties = null;
            IsApplicable = false;
        }

        public ErrorLog ErrorLog { get; private set; }
        public PropertiesCollection Properties { get; private set; }
        public bool IsApplicable { get; private set; }

        internal static FastCheckResult NotApplicable
        {
            // Builds a fresh instance on every access rather than sharing one.
            get { return new FastCheckResult(); }
        }
    }
}
