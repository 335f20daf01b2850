/*
 * Starts a check of a DC for an account through a V2 checker, optionally covering attachments, and
 * returns a CheckTask.
 */
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public interface IDCAsyncChecker<in TDC>
    {
        CheckTask StartCheck(IAccount account, TDC dc, IExternDocflowApiV2Checker docflowChecker, bool checkAttachments);
    }
}
