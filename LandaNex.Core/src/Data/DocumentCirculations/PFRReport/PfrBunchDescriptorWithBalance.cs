/*
 * Bunch descriptor that also reads a nullable zero-balance flag from the document once, in the
 * constructor; the private setter keeps the flag fixed afterwards.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PfrBunchDescriptorWithBalance : PfrBunchDescriptor, IPfrBunchDescriptorWithBalance
    {
        public PfrBunchDescriptorWithBalance([NotNull] LandaNexPfrDocument pfrDocument)
            : base(pfrDocument)
        {
            IsZeroBalance = PfrBunchHelper.GetIsZeroBalance(pfrDocument);
        }

        public bool? IsZeroBalance { get; private set; }
    }
}
