/*
 * Finds Fns534Submission DCs and their documents through the shared DCFinderBase. The only change
 * is a left join of the inspection table in the search query, so DCs without a matching inspection
 * row still appear.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class Fns534SubmissionDCFinder : DCFinderBase<Fns534SubmissionDC, Fns534SubmissionDocument>
    {
        public Fns534SubmissionDCFinder(INHibernateService hibernateService)
            : base(hibernateService)
        {
        }

        public override DCType DCType => DCType.Fns534Submission;

        protected override void CorrectFindExpression(FromClause fromClause)
        {
            fromClause.AddJoinedTableByField(Fns534SubmissionDC.InspectionField, TableJoinMethod.LeftJoin);
        }
    }
}
