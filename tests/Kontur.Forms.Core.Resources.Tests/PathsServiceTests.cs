/*
 * Pins the layout PathsService derives from a cement root: forms.kit under forms, the highlander
 * farm under extern.forms, and Job.xml inside the farm. It also covers token expansion in path
 * templates, joining a relative root only once, and ExternFormsRepository refusing a relative
 * root.
 */
using System;
using System.IO;
using Kontur.Forms.Core.Resources;
using Xunit;

namespace Kontur.Forms.Core.Resources.Tests
{
    public class PathsServiceTests
    {
        private static readonly string Cement = Path.Combine(Path.GetTempPath(), "cement");

        [Fact]
        public void PathsLeadIntoTheFormsKitAndSubstitutionsExpandTokens()
        {
            var paths = new PathsService(Cement);
            var farm = Path.Combine(Cement, "extern.forms", "highlander.farm");

            Assert.Equal(Path.Combine(Cement, "forms", "forms.kit"), paths.FormsKit);
            Assert.Equal(farm, paths.HighlanderFarm);
            Assert.Equal(Path.Combine(farm, "Job.xml"), paths.JobForms);
            // {hlFarm} becomes the farm path and {gfv} the given argument, while {other} is left
            // as other with its braces dropped; the template's forward slashes stay as written.
            Assert.Equal(farm + "/1151001/other", paths.ApplyPathSubstitutions("{hlFarm}/{gfv}/{other}", "1151001"));
        }

        [Fact]
        public void RelativeCementPathIsPutOnlyOnceBeforeNestedPaths()
        {
            var paths = new PathsService("cement");

            Assert.Equal(Path.Combine("cement", "extern.forms", "highlander.farm", "Job.xml"), paths.JobForms);
        }

        [Fact]
        public void ExternFormsRepositoryBuildsPartsUnderItsRootAndRejectsRelativeRoots()
        {
            var root = Path.Combine(Cement, "extern.forms");
            var repository = new ExternFormsRepository(root);

            Assert.Equal(Path.Combine(root, "highlander.farm", "Forms"), repository.HighlanderFarm.GetSubdirectoryFullPath("Forms"));
            Assert.Throws<ArgumentException>(() => new ExternFormsRepository("extern.forms"));
        }
    }
}
