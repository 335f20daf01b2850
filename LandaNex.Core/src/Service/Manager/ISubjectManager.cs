/*
 * Declares inspection lookup by id, where both the id and the result may be null. The attribute
 * names SubjectManager as the pluggable implementation.
 */
using RoboContainer.Infection;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    [UsePluggable(typeof(SubjectManager))]
    public interface ISubjectManager
    {
        [CanBeNull]
        Inspection FindInspection([CanBeNull] string inspectionId);
    }
}
