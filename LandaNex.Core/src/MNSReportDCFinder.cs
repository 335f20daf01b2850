/*
 * Finds MNSReportDC docflows with their Report documents for DCType.Fns, widening each search
 * query with a join on the inspection field.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class MNSReportDCFinder : DCFinderBase<MNSReportDC, Report>
    {
        public MNSReportDCFinder(INHibernateService hibernateService) : base(hibernateService)
        {
        }

        public override DCType DCType
        {
            get { return DCType.Fns; }
        }

        protected override void CorrectFindExpression(FromClause fromClause)
        {
            // A left join keeps docflows that have no matching inspection row in the results.
            fromClause.AddJoinedTableByField(MNSReportDC.InspectionField, TableJoinMethod.LeftJoin);
        }
    }
}
