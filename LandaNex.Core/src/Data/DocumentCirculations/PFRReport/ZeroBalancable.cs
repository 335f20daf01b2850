/*
 * Marker attribute for fields, allowed once per field, that carries no data.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class ZeroBalancable : Attribute
    {
    }
}
