/*
 * Holds the one resource part of an rpn forms repository, built from a rooted repository path with
 * the same check ExternFormsRepository applies.
 */
namespace Kontur.Forms.Core.Resources
{
    using System;
    using System.IO;

    using static WellKnownResourcePartDirectories;

    public class RpnFormsRepository
    {
        public RpnFormsRepository(string repositoryFullPath)
        {
            if (!Path.IsPathRooted(repositoryFullPath))
                throw new ArgumentException("Repository path must be absolute", nameof(repositoryFullPath));

            // Through the using static directive, RpnForms here resolves to the nested part-name
            // class rather than the repository-level constant.
            this.FormsRpnResources = new ResourcesPartInfo(repositoryFullPath, RpnForms.FormsRpnResources);
        }

        // ReSharper disable UnusedMember.Global
        public IResourcesPartInfo FormsRpnResources { get; }

        // ReSharper restore UnusedMember.Global
    }
}
