/*
 * Checks a DC that has a main document, using a V2 checker, and returns a DC of the same type.
 */
using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public interface ICheckSimpleDCApiTaskImpl<TDC> where TDC : IDCWithMainDocument
	{
		TDC DoExecute(TDC dc, IAccount account, IExternDocflowApiV2Checker docflowApiV2Checker);
	}
}
