/*
 * Extends the subject manager with getting or creating a Stat inspection by a togs value.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public interface IStatSubjectManager : ISubjectManager
    {
        StatInspection GetOrCreateStatInspection(string togs);
    }
}
