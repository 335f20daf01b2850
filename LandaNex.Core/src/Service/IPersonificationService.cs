/*
 * Updates subject details for an account through four overloads, for an organization, an
 * inspection, a PFR inspection and an SFR inspection; the compiler picks the overload from the
 * argument's static type.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.Sfr;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IPersonificationService
    {
        void UpdateDetails(IAccount account, Organization organization);
        void UpdateDetails(IAccount account, Inspection inspection);
        void UpdateDetails(IAccount account, PFRInspection pfrInspection);
        void UpdateDetails(IAccount account, SfrInspection sfrInspection);
    }
}
