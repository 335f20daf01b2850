/*
 * Holds the gfv, requisites reader and reporting-period reader shared by property getters. The
 * stream constructor wraps the content in an FnsRequisiteReader built from the classification
 * trash and gfv, then delegates to the reader constructor, so both constructors end with the same
 * three fields set.
 */
using System.IO;
using TelnoVik.Formats.Fns.RequisiteReaders;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using Kontur.FormsClassification.Trash;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public abstract class PropertiesGetterInitializer
    {
        #region Protected members

        protected int gfv;
        protected IRequisitesReader reader;
        protected AbstractReportingPeriodReader reportingPeriodReader;

        #endregion

        #region constructors

        public PropertiesGetterInitializer(IRequisitesReader reader, int gfv, AbstractReportingPeriodReader reportingPeriodReader)
        {
            this.reader = reader;
            this.gfv = gfv;
            this.reportingPeriodReader = reportingPeriodReader;
        }

        public PropertiesGetterInitializer(Stream content, int gfv, AbstractReportingPeriodReader reportingPeriodReader, IClassificationTrash classificationTrash)
            : this(new FnsRequisiteReader(content, classificationTrash, gfv), gfv, reportingPeriodReader)
        {
        }

        #endregion
    }
}
