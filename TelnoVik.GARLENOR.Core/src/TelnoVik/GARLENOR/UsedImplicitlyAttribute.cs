using System;

namespace TelnoVik.GARLENOR
{
    /// <summary>
    /// Marker attribute: the marked symbol is used through reflection or serialization. Carries no behaviour of its own.
    /// </summary>
    public class UsedImplicitlyAttribute : Attribute
    {
        public UsedImplicitlyAttribute()
            : this(ImplicitUseTargetFlags.Itself)
        {
        }

        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags)
        {
            TargetFlags = targetFlags;
        }

        public ImplicitUseTargetFlags TargetFlags { get; private set; }
    }
}
