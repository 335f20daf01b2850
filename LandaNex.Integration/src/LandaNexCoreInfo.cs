/*
 * COM-visible info object reporting two version strings, both computed once when the type is first
 * used.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Integration.Interop;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    [Guid("C50B26BB-7FAB-4702-9126-563162F25F54")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [OldCOMType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    public class LandaNexCoreInfo : _LandaNexCoreInfo
    {
        public string Version
        {
            get { return interfaceVersion; }
        }

        public string ApplicationVersion
        {
            get { return applicationVersion; }
        }

        private static readonly string applicationVersion = typeof(LandaNexCore).Assembly.GetName().Version.ToString();
        private static readonly string interfaceVersion = new Version(1, 2, 4, LandaNexCore.CoreVersion.Revision).ToString();
    }
}
