/*
 * Adds no members to IDcBatchGrouper; it only gives it a distinct type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IFns534SubmissionBatchGrouper : IDcBatchGrouper
    {
    }
}
