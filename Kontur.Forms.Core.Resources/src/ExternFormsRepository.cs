/*
 * Locates each resource part of an extern forms repository from one root path. The constructor
 * rejects a non-rooted path, then builds one ResourcesPartInfo per part by pairing the root with a
 * subdirectory name from WellKnownResourcePartDirectories.ExternForms. Each part is exposed
 * through a getter-only IResourcesPartInfo property. All values are set once during construction
 * and cannot be reassigned afterwards.
 */
namespace Kontur.Forms.Core.Resources
{
    using System;
    using System.IO;

    public class ExternFormsRepository
    {
        public ExternFormsRepository(string repositoryFullPath)
        {
            // Only rootedness is checked here, not whether the directory exists. For example,
            // "repo/extern.forms" throws ArgumentException, while "/srv/extern.forms" passes.
            // Paths coming from LocalResourceDirectories have already been expanded by
            // Path.GetFullPath, so they pass.
            if (!Path.IsPathRooted(repositoryFullPath))
                throw new ArgumentException("Repository path must be absolute", nameof(repositoryFullPath));

            this.FullPath = repositoryFullPath;
            // Every part gets the same root and differs only in the second argument. That argument
            // is taken from the nested ExternForms class of WellKnownResourcePartDirectories, not
            // from the repository-level constant with the same name.
            this.CandyFarm = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.CandyFarm);
            this.CandyResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.CandyResources);
            this.HighlanderResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.HighlanderResources);
            this.HighlanderFarm = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.HighlanderFarm);
            this.InterdocResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.InterdocResources);
            this.CrosschecksResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.CrosschecksResources);
            this.FlashPropsResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.FlashPropsResources);
            this.FormsResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.FormsResources);
            this.FormsBannerResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.FormsBannerResources);
            this.PicklistApiResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.PicklistApiResources);
            this.SprinterTemplates = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.SprinterTemplates);
            this.Pdf417PrinterResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.Pdf417PrinterResources);
            this.PopdResources = new ResourcesPartInfo(repositoryFullPath, WellKnownResourcePartDirectories.ExternForms.PopdResources);
        }

        // ReSharper disable UnusedMember.Global
        public string FullPath { get; }

        /// <summary>
        /// The thirteen part properties mirror the constructor assignments one to one, and being
        /// getter-only they can be set only there. Adding a part therefore needs both a property
        /// and an assignment.
        /// </summary>
        public IResourcesPartInfo CandyFarm { get; }

        public IResourcesPartInfo CandyResources { get; }

        public IResourcesPartInfo HighlanderResources { get; }

        public IResourcesPartInfo HighlanderFarm { get; }

        public IResourcesPartInfo InterdocResources { get; }

        public IResourcesPartInfo CrosschecksResources { get; }

        public IResourcesPartInfo FlashPropsResources { get; }

        public IResourcesPartInfo FormsResources { get; }

        public IResourcesPartInfo FormsBannerResources { get; }

        public IResourcesPartInfo PicklistApiResources { get; }

        public IResourcesPartInfo SprinterTemplates { get; }

        public IResourcesPartInfo Pdf417PrinterResources { get; }

        public IResourcesPartInfo PopdResources { get; }
        // ReSharper restore UnusedMember.Global
    }
}
