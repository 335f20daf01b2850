/*
 * Finds PFRReportDC docflows with their PFRBunchDocument documents for DCType.Pfr, following the
 * same finder pattern as the Fns one but joining on the PFR inspection field.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class PfrDCFinder : DCFinderBase<PFRReportDC, PFRBunchDocument>
    {
        public PfrDCFinder(INHibernateService hibernateService)
            : base(hibernateService)
        {
        }

        protected override void CorrectFindExpression(FromClause fromClause)
        {
            // Left join, so docflows without an inspection row still match.
            fromClause.AddJoinedTableByField(PFRReportDC.PfrInspectionField, TableJoinMethod.LeftJoin);
        }

        public override DCType DCType
        {
            get { return DCType.Pfr; }
        }
    }
}
