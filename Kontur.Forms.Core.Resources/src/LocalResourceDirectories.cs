/*
 * Builds repository objects by searching upward for well-known directory names through
 * SettingsFileHelper. FindExternForms throws when the directory is missing. The TryFind methods
 * return null instead, and since they take no base path, they start the search from the executing
 * assembly's directory.
 */
namespace Kontur.Forms.Core.Resources
{
    using System.IO;

    using static WellKnownResourceDirectories;

    #pragma warning disable SA1402 // File may only contain a single class
    public static class LocalResourceDirectories
    {
        public static ExternFormsRepository FindExternForms(string baseDirectoryPath = null)
        {
            // Path.Combine with a single argument returns it unchanged, so the search name is just
            // "extern.forms". A null baseDirectoryPath makes the search start beside the executing
            // assembly.
            return new ExternFormsRepository(SettingsFileHelper.PatchDirectoryName(Path.Combine(ExternForms), baseDirectoryPath));
        }

        public static ExternFormsRepository TryFindExternForms()
        {
            var repositoryPath = SettingsFileHelper.TryPatchDirectoryName(Path.Combine(ExternForms));
            if (repositoryPath == null)
                return null;

            return new ExternFormsRepository(repositoryPath);
        }

        public static RpnFormsRepository TryFindRpnForms()
        {
            var repositoryPath = SettingsFileHelper.TryPatchDirectoryName(Path.Combine(RpnForms));
            if (repositoryPath == null)
                return null;

            return new RpnFormsRepository(repositoryPath);
        }
    }
    #pragma warning restore SA1402 // File may only contain a single class
}
