/*
 * Builds the display name of a docflow request job. It is a fixed prefix followed by the form
 * names of the docflow's GFVs, joined with ", ". When there are no form names, the prefix is
 * followed by a fallback made from the enum description of the DC type detected for the docflow.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation
{
    public class RequestLandaNexDocflowJobNameResolver : IRequestLandaNexDocflowJobNameResolver
    {
        public RequestLandaNexDocflowJobNameResolver(
            [NotNull] IFormNameProvider formNameProvider,
            [NotNull] IDCTypeDetector dcTypeDetector)
        {
            this.formNameProvider = formNameProvider ?? throw new ArgumentNullException(nameof(formNameProvider));
            this.dcTypeDetector = dcTypeDetector ?? throw new ArgumentNullException(nameof(dcTypeDetector));
        }

        /// <summary>
        /// Null is rejected here, so GetDocflowName can dereference docflow and its Description
        /// directly.
        /// </summary>
        public string Resolve(LandaNexDocflow docflow)
        {
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            return "Получение документов " + GetDocflowName(docflow);
        }

        private string GetDocflowName(LandaNexDocflow docflow)
        {
            // Description and its GFVs must be set; a docflow from LandaNexDocflowConverter always
            // has both.
            var docflowFormNames = formNameProvider.GetFormNames(docflow.Description.GFVs);
            // For example, form names ["A", "B"] give the prefix plus "A, B". An empty array gives
            // the prefix plus "неизвестной формы " and the detected type's description. The
            // detector is consulted only in the empty case.
            return
                docflowFormNames.Length == 0
                    ? "неизвестной формы " + dcTypeDetector.DetectFor(docflow).GetEnumDescription()
                    : string.Join(", ", docflowFormNames);
        }

        private readonly IFormNameProvider formNameProvider;
        private readonly IDCTypeDetector dcTypeDetector;
    }
}
