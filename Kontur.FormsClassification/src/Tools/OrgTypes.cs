/*
 * Organisation type flags; Any sets all four bits, giving the value 15.
 */
using System;

namespace Kontur.FormsClassification.Tools
{
    [Flags]
    public enum OrgTypes
    {
        None = 0,
        Russian = 1,
        Private = 2,
        Foreign = 4,
        Bank = 8,
        Any = Russian | Private | Foreign | Bank
    }
}
