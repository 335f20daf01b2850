/*
 * Carries the form identity, reporting period, inn and kpp codes and file identifiers of one
 * report, set once by the constructor and only read afterwards. The Deserializable attribute lets
 * ObjectSerializer.DeserializeXml accept this type when the root element names it.
 */
using System;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Report
{
    [Deserializable]
    public class Format4ReportDescription
    {
        /// <summary>
        /// Stores all twelve arguments unchanged. Nine are strings and the last seven form one run,
        /// so a swapped pair among them compiles and only shows up in the data; nothing checks that
        /// the period start precedes its finish.
        /// </summary>
        public Format4ReportDescription(string formKnd, string formName, DateTime formReportingPeriodStart, DateTime formReportingPeriodFinish, bool formReportingPeriodIsMonthly, string formPrizVidDoc, string infType, string inn, string kpp, string idPol, string idFile, string finalIfnsCode)
        {
            this.formKnd = formKnd;
            this.formName = formName;
            this.formReportingPeriodStart = formReportingPeriodStart;
            this.formReportingPeriodFinish = formReportingPeriodFinish;
            this.formReportingPeriodIsMonthly = formReportingPeriodIsMonthly;
            this.formPrizVidDoc = formPrizVidDoc;
            this.infType = infType;
            this.inn = inn;
            this.kpp = kpp;
            this.idPol = idPol;
            this.idFile = idFile;
            this.finalIfnsCode = finalIfnsCode;
        }

        /// <summary>
        /// Private, so only this class or reflection can call it; strings are then null, both dates
        /// DateTime.MinValue and the monthly flag false.
        /// </summary>
        private Format4ReportDescription()
        {
        }

        public string FormKnd
        {
            get { return formKnd; }
        }

        public string FormName
        {
            get { return formName; }
        }

        public DateTime FormReportingPeriodStart
        {
            get { return formReportingPeriodStart; }
        }

        public DateTime FormReportingPeriodFinish
        {
            get { return formReportingPeriodFinish; }
        }

        /// <summary>
        /// Stored as given; it is not derived from the start and finish dates.
        /// </summary>
        public bool FormReportingPeriodIsMonthly
        {
            get { return formReportingPeriodIsMonthly; }
        }

        public string FormPrizVidDoc
        {
            get { return formPrizVidDoc; }
        }

        public string InfType
        {
            get { return infType; }
        }

        public string Inn
        {
            get { return inn; }
        }

        public string Kpp
        {
            get { return kpp; }
        }

        public string IdPol
        {
            get { return idPol; }
        }

        public string IdFile
        {
            get { return idFile; }
        }

        public string FinalIfnsCode
        {
            get { return finalIfnsCode; }
        }

        private string formKnd;
        private string formName;
        private DateTime formReportingPeriodStart;
        private DateTime formReportingPeriodFinish;
        private bool formReportingPeriodIsMonthly;
        private string formPrizVidDoc;
        private string infType;
        private string inn;
        private string kpp;
        private string idPol;
        private string idFile;
        private string finalIfnsCode;
    }
}
