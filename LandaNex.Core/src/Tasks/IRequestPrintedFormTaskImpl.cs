/*
 * Takes an account, DC and document and returns a PrintedFormOrder.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IRequestPrintedFormTaskImpl
    {
        PrintedFormOrder Execute(IAccount account, IDC dc, IDocument document);
    }
}
