/*
 * Rsv bunch descriptor with zero-balance info, an Rsv2 flag and a nullable Rsv1 correction type.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IRsvPfrBunchDescriptor : IPfrBunchDescriptorWithBalance
    {
        bool IsRsv2 { get; }
        int? Rsv1CorrectionType { get; } // обязательный для TS2018
    }
}
