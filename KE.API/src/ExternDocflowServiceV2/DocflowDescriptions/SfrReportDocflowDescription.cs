/*
 * Holds the read-only fields of an SFR report docflow description, all as strings and all set in a
 * constructor. The short constructor fills the fields common to every report. The long one first
 * calls it, then fills the section form versions, correction numbers and correction period. Fields
 * that a constructor does not fill remain null.
 */
namespace KE.API.ExternDocflowServiceV2.DocflowDescriptions
{
    /// <summary>
    /// An SFR report docflow. Reports with sections give, comma-separated and in the order of the subsections,
    /// their form versions, correction types and numbers, periods and correction periods (dates as ISO strings).
    /// </summary>
    public class SfrReportDocflowDescription : IDocflowDescription
    {
        /// <summary>
        /// Used for reports without sections, which leaves SectionsGfv, CorrectionNumbers and both
        /// correction period fields null.
        /// </summary>
        public SfrReportDocflowDescription(string recipient, string registrationNumber, string innKpp, string gfv, string periodBegin, string periodEnd, string correctionType)
        {
            Recipient = recipient;
            RegistrationNumber = registrationNumber;
            InnKpp = innKpp;
            Gfv = gfv;
            PeriodBegin = periodBegin;
            PeriodEnd = periodEnd;
            CorrectionType = correctionType;
        }

        /// <summary>
        /// The comma-separated correctionTypes go into CorrectionType through the short
        /// constructor; the section fields are set after it.
        /// </summary>
        public SfrReportDocflowDescription(string recipient, string registrationNumber, string innKpp, string gfv, string sectionsGfv, string correctionTypes, string correctionNumbers,
                                           string periodBegin, string periodEnd, string correctionPeriodBegin, string correctionPeriodEnd)
            : this(recipient, registrationNumber, innKpp, gfv, periodBegin, periodEnd, correctionTypes)
        {
            SectionsGfv = sectionsGfv;
            CorrectionNumbers = correctionNumbers;
            CorrectionPeriodBegin = correctionPeriodBegin;
            CorrectionPeriodEnd = correctionPeriodEnd;
        }

        public string Recipient { get; }

        public string RegistrationNumber { get; }

        public string InnKpp { get; }

        public string Gfv { get; }

        public string SectionsGfv { get; }

        public string CorrectionType { get; }

        public string CorrectionNumbers { get; }

        public string PeriodBegin { get; }

        public string PeriodEnd { get; }

        public string CorrectionPeriodBegin { get; }

        public string CorrectionPeriodEnd { get; }
    }
}
