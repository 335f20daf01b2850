/*
 * Marker attribute with no members, carrying no data or behavior.
 */
using System;

namespace TelnoVik.GARLENOR
{
    public class CanBeNullAttribute : Attribute
    {
    }
}
