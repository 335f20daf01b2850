/*
 * Finds DCs of the Fss type by fixing the base query to FssDC and its FssReportDocument documents,
 * with no extra joins.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class FssDCFinder : DCFinderBase<FssDC, FssReportDocument>
    {
        public FssDCFinder(Service.NH.INHibernateService hibernateService)
            : base(hibernateService)
        {
        }

        public override TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType DCType
        {
            get { return TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType.Fss; }
        }
    }
}
