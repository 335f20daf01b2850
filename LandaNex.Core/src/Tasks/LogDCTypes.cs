/*
 * Document-circulation type keys used by tasks when working with logs.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public static class LogDCTypes
    {
        public const string Mns705Report = "Mns705Report";
        public const string FnsGprReport = "FnsGprReport";
        public const string Fns534Report = "Fns534Report";
        /// <summary>
        /// Code that reads these keys compares the string value, which differs from this constant's
        /// name.
        /// </summary>
        public const string FnsIon = "IonOld";
        public const string FnsIon534 = "Fns534Ion";
    }
}
