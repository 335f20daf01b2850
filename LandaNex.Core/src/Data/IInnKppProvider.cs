/*
 * Exposes an Inn and a Kpp as plain strings.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IInnKppProvider
    {
        string Inn { get; }

        string Kpp { get; }
    }
}
