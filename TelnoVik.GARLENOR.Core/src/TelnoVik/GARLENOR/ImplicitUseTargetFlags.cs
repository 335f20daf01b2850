using System;

namespace TelnoVik.GARLENOR
{
    /// <summary>
    /// What a <see cref="UsedImplicitlyAttribute"/> covers besides the marked symbol.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
