/*
 * Defines an ArgumentException that callers throw when a dc's runtime type is not one they route.
 * The message embeds that type.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Exceptions
{
    public class WrongDCTypeArgumentException : ArgumentException
    {
        public WrongDCTypeArgumentException([NotNull] IDC dc)
            : base(string.Format("Неподдерживаемый тип документооборота: '{0}'", dc.GetType()))
        {
        }
    }
}
