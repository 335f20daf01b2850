/*
 * Finds StatReport DCs and their documents through the shared finder base, under DCType.Stat.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class StatReportDCFinder : DCFinderBase<StatReportDC, StatReportDocument>
    {
        public StatReportDCFinder(INHibernateService hibernateService)
            : base(hibernateService)
        {
        }

        protected override void CorrectFindExpression(FromClause fromClause)
        {
            // Both joins are left joins, so a report that is missing its inspection or its
            // organization still matches rather than being dropped.
            fromClause.AddJoinedTableByField(StatReportDC.InspectionField, TableJoinMethod.LeftJoin);
            fromClause.AddJoinedTableByField(StatReportDC.OrganizationIdField, TableJoinMethod.LeftJoin);
        }

        public override DCType DCType => DCType.Stat;
    }
}
