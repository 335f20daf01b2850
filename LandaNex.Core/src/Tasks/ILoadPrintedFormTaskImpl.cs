/*
 * Processes a printed form order with its print result, both required non-null, and returns
 * nothing.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface ILoadPrintedFormTaskImpl
    {
        void Execute([NotNull] PrintedFormOrder order, [NotNull] PrintResult printResult);
    }
}
