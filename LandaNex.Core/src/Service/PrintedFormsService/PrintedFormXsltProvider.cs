/*
 * Picks the XSLT used to print a 2-NDFL report. The embedded resource is returned only when
 * gfvGetter yields one of the two accepted gfv values. Any other value throws
 * GfvIsNotSupportedPrintedFormsException, before any printing request is made.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class PrintedFormXsltProvider : IPrintedFormXsltProvider
    {
        /// <summary>
        /// gfvGetter is not null-checked, so a null getter fails only on the first GetFor2Ndfl
        /// call.
        /// </summary>
        public PrintedFormXsltProvider (IGfvGetter gfvGetter)
        {
            this.gfvGetter = gfvGetter;
        }

        public string GetFor2Ndfl(Data.MNSReport.IReport report)
        {
            var gfv = gfvGetter.GetFor(report);
            if (CanBePrinted(gfv))
                return Properties.Resources.PrintedForms_2NDFL_4_00001;
            throw new GfvIsNotSupportedPrintedFormsException();
        }

        /// <summary>
        /// Exactly these two gfv values are accepted; no range check is made.
        /// </summary>
        private bool CanBePrinted(int gfv)
        {
            return gfv == 105701 || gfv == 105702;
        }

        private readonly IGfvGetter gfvGetter;
    }
}
