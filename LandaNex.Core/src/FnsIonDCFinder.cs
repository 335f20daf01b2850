/*
 * Finds DCs of the Ion type by fixing the base query to FnsIonDC and its FnsIonRequestDocument
 * documents, with no extra joins.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class FnsIonDCFinder : DCFinderBase<FnsIonDC, FnsIonRequestDocument>
    {
        public FnsIonDCFinder(Service.NH.INHibernateService hibernateService) : base(hibernateService)
        {
        }

        public override TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType DCType
        {
            get { return TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType.Ion; }
        }
    }
}
