/*
 * Declares creating an FNS ION circulation from creation parameters and resolving the account and
 * organization that go with it.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.AccountSelectors;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IFnsIonDCUtility
	{
		[NotNull]
		IFnsIonDC Create([NotNull] FnsDCCreationParams fnsDCCreationParams);

		/// <summary>
		/// The argument and the result are both marked not-null.
		/// </summary>
		[NotNull]
		AccountAndOrganization<IOrganization> GetAccount([NotNull] IFnsIonDC dc);
	}
}
