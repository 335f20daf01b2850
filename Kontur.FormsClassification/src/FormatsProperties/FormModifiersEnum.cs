/*
 * Form modifier flags; AllFormModifiers equals Corrections, the only non-zero flag.
 */
using System;

namespace Kontur.FormsClassification.FormatsProperties
{
    [Flags]
    public enum FormModifiersEnum
    {
        NullFormModifier = 0,
        Corrections = 1,
        AllFormModifiers = 1
    };
}
