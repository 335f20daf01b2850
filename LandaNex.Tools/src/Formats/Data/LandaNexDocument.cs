/*
 * Abstract base holding the fields every converted document carries: a numeric Gfv and the
 * additional-properties wrapper, both settable.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract class LandaNexDocument
    {
        protected LandaNexDocument()
        {
        }

        public int Gfv { get; set; }
        public LandaNexAdditionalProperties AdditionalProperties { get; set; }
    }
}
