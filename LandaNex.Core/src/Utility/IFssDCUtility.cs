/*
 * Declares creating an FSS circulation from a File value and finding the account and organization
 * for a given one.
 */
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IFssDCUtility
	{
		IFssDC Create(File fileName);

		AccountAndOrganization<IOrganization> GetAccount(IFssDC dc);
	}
}
