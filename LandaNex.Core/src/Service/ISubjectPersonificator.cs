/*
 * Updates the details of a sequence of subjects for one account in a single call.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface ISubjectPersonificator
    {
        void UpdateDetails(IAccount account, IEnumerable<ISubject> subjects);
    }
}
