/*
 * Finds SfrReport DCs and their documents through the shared finder base, under DCType.Sfr.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.SfrReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class SfrDCFinder : DCFinderBase<SfrReportDC, SfrReportDocument>
    {
        public SfrDCFinder(INHibernateService hibernateService)
            : base(hibernateService)
        {
        }

        public override DCType DCType => DCType.Sfr;

        protected override void CorrectFindExpression(FromClause fromClause)
        {
            // A left join keeps reports that have no linked inspection in the result instead of
            // dropping them.
            fromClause.AddJoinedTableByField(SfrReportDC.SfrInspectionField, TableJoinMethod.LeftJoin);
        }
    }
}
