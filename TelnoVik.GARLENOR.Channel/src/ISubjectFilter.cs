/*
 * Decides whether a subject matches a condition, returning true or false.
 */
namespace TelnoVik.GARLENOR.Channel
{
    public interface ISubjectFilter
    {
        bool Matches(Subject subject);
    }
}
