/*
 * Holds the description of one report: type and id strings, the form's kind and name, the
 * reporting period with a monthly flag, the person's name, Inn and Kpp, and a final Ifns code.
 * Every value is set once by the public constructor and read through getters.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
    public class ReportDescription
    {
        /// <summary>
        /// First runs the private empty constructor through this(), which sets nothing, and then
        /// assigns all twelve values as given, keeping null strings as they are.
        /// </summary>
        public ReportDescription(string infType, string idPol, string formKnd, string formName,
                                 DateTime formReportingPeriodStart, DateTime formReportingPeriodFinish,
                                 bool formReportingPeriodIsMonthly, string formPrizVidDoc,
                                 string personFullName, string personInn, string personKpp,
                                 string finalIfnsCode)
            : this()
        {
            this.infType = infType;
            this.idPol = idPol;
            this.formKnd = formKnd;
            this.formName = formName;
            // Start and finish are stored as passed, with no comparison between them and no Kind
            // conversion.
            this.formReportingPeriodStart = formReportingPeriodStart;
            this.formReportingPeriodFinish = formReportingPeriodFinish;
            // The monthly flag is independent of the two dates and is not derived from them.
            this.formReportingPeriodIsMonthly = formReportingPeriodIsMonthly;
            this.formPrizVidDoc = formPrizVidDoc;
            this.personFullName = personFullName;
            this.personInn = personInn;
            this.personKpp = personKpp;
            this.finalIfnsCode = finalIfnsCode;
        }

        public string InfType { get { return infType; } }
        public string IdPol { get { return idPol; } }
        public string FormKnd { get { return formKnd; } }
        public string FormName { get { return formName; } }
        public DateTime FormReportingPeriodStart { get { return formReportingPeriodStart; } }
        public DateTime FormReportingPeriodFinish { get { return formReportingPeriodFinish; } }
        public bool FormReportingPeriodIsMonthly { get { return formReportingPeriodIsMonthly; } }
        public string FormPrizVidDoc { get { return formPrizVidDoc; } }
        public string PersonFullName { get { return personFullName; } }
        public string PersonInn { get { return personInn; } }
        public string PersonKpp { get { return personKpp; } }
        public string FinalIfnsCode { get { return finalIfnsCode; } }

        /// <summary>
        /// Reachable from outside only by reflection; it leaves strings null and dates at
        /// DateTime.MinValue.
        /// </summary>
        private ReportDescription()
        {
        }

        private string infType;
        private string idPol;
        private string formKnd;
        private string formName;
        private DateTime formReportingPeriodStart;
        private DateTime formReportingPeriodFinish;
        private bool formReportingPeriodIsMonthly;
        private string formPrizVidDoc;
        private string personFullName;
        private string personInn;
        private string personKpp;
        private string finalIfnsCode;
    }
}
