/*
 * Reports the user's environment: machine id, framework, crypto provider and core versions,
 * database info, CPU, RAM, screens, operating system, AcrobatReaderInformation and install path,
 * plus two summary strings. Several string getters are annotated non-null, and
 * AcrobatReaderInformation may be null.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.OS;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public interface IUserEnvironment
    {
        string GetEnvironmentInfo();

        string GetFrameworkVersionsString();

        string MachineId { [NotNull] get; }
        Version[] FrameworkVersions { get; }
        Version MaxFrameworkVersion { get; }
        string CryptoProviderName { [NotNull] get; }
        Version CryptoProviderVersion { get; }
        Version LandaNexCoreVersion { get; }
        DatabaseInfo DatabaseInfo { get; }
        string CPUName { [NotNull] get; }
        double RAMCapacity { get; }
        string ScreensInformation { [NotNull] get; }
        IOSInformation OperatingSystem { [NotNull] get; }
        string AcrobatReaderInformation { [CanBeNull] get; }
        string LandaNexInstallDirectoryPath { [NotNull] get; }
    }
}
