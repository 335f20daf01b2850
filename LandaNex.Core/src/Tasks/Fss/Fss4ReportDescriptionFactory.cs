/*
 * Builds the docflow description for an FSS-4 report. It takes the value the gfv getter returns
 * for the docflow's report, turns it into a string with ToString, and pairs it with the
 * organization's FSS registration number from the same docflow.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    using System;

    using KE.API.ExternDocflowServiceV2.DocflowDescriptions;

    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
    using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss;

    public class Fss4ReportDescriptionFactory : IDocflowDescriptionFactory<Fss4ReportDocflowDescription, IFssDC>
    {
        public Fss4ReportDescriptionFactory(
            [NotNull] IGfvGetter gfvGetter)
        {
            this.gfvGetter = gfvGetter ?? throw new ArgumentNullException(nameof(gfvGetter));
        }

        public Fss4ReportDocflowDescription CreateDescription([NotNull] IFssDC dc)
        {
            // Checked here because the interface method receives dc directly and dereferences it
            // twice below.
            if (dc == null)
            {
                throw new ArgumentNullException(nameof(dc));
            }

            var gfv = this.gfvGetter.GetFor(dc.GetReport());
            var regNumber = dc.GetOrganization().FssRegNumber;
            return new Fss4ReportDocflowDescription(gfv.ToString(), regNumber);
        }

        private readonly IGfvGetter gfvGetter;
    }
}
