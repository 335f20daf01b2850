/*
 * COM-visible info object whose Version is '1.2.4.' followed by the core version's revision, built
 * anew on each read with the same scheme as LandaNexCoreInfo.Version.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.SimpleCore
{
    [Guid("F47BC058-5F19-43a1-97F4-46AAC8621BF7")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    public class LandaNexSimpleCoreInfo : _LandaNexSimpleCoreInfo
    {
        public string Version
        {
            get
            {
                return new Version(1, 2, 4, LandaNexCore.CoreVersion.Revision).ToString();
            }
        }
    }
}
