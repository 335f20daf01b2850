/*
 * Resolves the current user's name for the application. The Name property tries the environment
 * user name, then the Windows identity name, keeping only the part after one backslash. If neither
 * yields a usable name, it falls back to a string that the guid generator derives from the
 * installation root path.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.UserNameProviders
{
    using System;

    using global::LandaNex.Common.Tools.Extensions;

    using JetBrains.Annotations;

    using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    public class LandaNexUserNameProvider : IKELiteUserNameProvider
    {
        private readonly IUserNameProvider userNameProvider;
        private readonly IGuidGenerator guidGenerator;
        private readonly IApplicationInstallationLocation installationLocation;

        public LandaNexUserNameProvider([NotNull] IUserNameProvider userNameProvider,
                                      [NotNull] IGuidGenerator guidGenerator,
                                      [NotNull] IApplicationInstallationLocation installationLocation)
        {
            // Nulls are rejected here, so the other members use these fields without checks.
            this.userNameProvider = userNameProvider ?? throw new ArgumentNullException(nameof(userNameProvider));
            this.guidGenerator = guidGenerator ?? throw new ArgumentNullException(nameof(guidGenerator));
            this.installationLocation = installationLocation ?? throw new ArgumentNullException(nameof(installationLocation));
        }

        /// <summary>
        /// When no usable user name is found, a string derived from the installation root path is
        /// used.
        /// </summary>
        public string Name => GetUserNameOrDefault() ?? GenerateString();

        private string GetUserNameOrDefault()
        {
            // The environment name is preferred; the Windows identity is read only when it is
            // null.
            var userName = userNameProvider.EnvironmentUserName
                        ?? userNameProvider.WindowsIdentityUserName;
            if (string.IsNullOrWhiteSpace(userName))
                return null;

            var splitted = userName.SplitRemoveEmptyEntries(@"\");
            switch (splitted.Length)
            {
            case 1:
                return GetValueOrDefault(splitted[0]);
            case 2:
                return GetValueOrDefault(splitted[1]);
            default:
                return null;
            }
        }

        /// <summary>
        /// A blank part counts as missing, so Name falls back instead of returning whitespace.
        /// </summary>
        private string GetValueOrDefault(string value)
        {
            return string.IsNullOrWhiteSpace(value)
                       ? null
                       : value;
        }

        private string GenerateString()
        {
            // Nothing is cached, so this path is read and converted again on each read of Name
            // that falls back.
            var directoryName = installationLocation.RootDirectory.GetPath();
            return guidGenerator.GenerateFrom(directoryName).ToNString();
        }
    }
}
