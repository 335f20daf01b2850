/*
 * Acts on an account and returns nothing, so its results are side effects.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IAddLoadPrintedFormJobsTaskImpl
    {
        void Execute(IAccount account);
    }
}
