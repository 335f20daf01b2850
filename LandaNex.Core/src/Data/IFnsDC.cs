/*
 * An Fns circulation: it has a main document, Inn and Kpp, an organization and an inspection. It
 * adds a settable, nullable territorial inspection and a nullable provider protocol.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IFnsDC : IDCWithMainDocument, IInnKppProvider, IOrganizationInspectionSubjectsProvider
    {
        [CanBeNull]
        Inspection TerritorialInspection { get; set; }

        [CanBeNull]
        IProviderProtocol ProviderProtocol { get; }
    }
}
