/*
 * A Pfr circulation with a registration number; its settable Pfr organization and inspection come
 * from IPfrSubjectsProvider.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IPfrDC : IDC, IPfrSubjectsProvider
    {
        string PfrRegistrationNumber { get; set; }
    }

    public interface IPfrSubjectsProvider
    {
        IPFROrganization PfrOrganization { get; set; }
        PFRInspection PfrInspection { get; set; }
    }
}
