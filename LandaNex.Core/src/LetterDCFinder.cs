/*
 * Finds DCs of the Letter type by joining on LetterDCBase and LetterDocument, with no extra joins.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class LetterDCFinder : DCFinderBase<LetterDCBase, LetterDocument>
    {
        public LetterDCFinder(Service.NH.INHibernateService hibernateService) : base(hibernateService)
        {
        }

        public override TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType DCType
        {
            get { return TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.DCType.Letter; }
        }
    }
}
