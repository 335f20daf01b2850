/*
 * Finds FNS report DCs by pairing Fns534ReportDC with Report documents in the base query, and
 * reports the Fns type.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class Fns534ReportDCFinder : DCFinderBase<Fns534ReportDC, Report>
    {
        public Fns534ReportDCFinder(Service.NH.INHibernateService hibernateService)
            : base(hibernateService)
        {
        }

        public override TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType DCType
        {
            get { return TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType.Fns; }
        }

        protected override void CorrectFindExpression(FromClause fromClause)
        {
            // A left join adds the inspection table to the query without dropping DCs that have no
            // matching inspection row.
            fromClause.AddJoinedTableByField(Fns534ReportDC.InspectionField, TableJoinMethod.LeftJoin);
        }

    }
}
