/*
 * Maps numeric form identifiers to display names through the forms classification. ShortName is
 * preferred, then Name, otherwise null. Lookup exceptions are logged and treated like a missing
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public class FormNameProvider : IFormNameProvider
    {
        private readonly IFormsClassification formsClassification;
        private readonly IRootLogger logger;

        public FormNameProvider([NotNull] IFormsClassification formsClassification, [NotNull] IRootLogger logger)
        {
            this.formsClassification = formsClassification ?? throw new ArgumentNullException("formsClassification");
            this.logger = logger ?? throw new ArgumentNullException("logger");
        }

        public string[] GetFormNames(IEnumerable<int> gfvs)
        {
            if (gfvs == null)
                throw new ArgumentNullException("gfvs");
            // Nulls are dropped while order is kept, so the result can be shorter than the input
            // and carries no positional link to it.
            return gfvs.Select(GetFormNameOrDefault).Where(x => x != null).ToArray();
        }

        public string GetFormNameOrDefault(int gfv)
        {
            var form = TryGetForm(gfv);
            if (form == null)
                return null;
            // Whitespace-only names count as absent.
            if (!string.IsNullOrWhiteSpace(form.ShortName))
                return form.ShortName;
            if (!string.IsNullOrWhiteSpace(form.Name))
                return form.Name;
            return null;
        }

        private LandaNexForm TryGetForm(int gfv)
        {
            try
            {
                return formsClassification.GetForm(gfv);
            }
            catch (Exception exception)
            {
                logger.Error(string.Format("Error while trying to get form for GFV: '{0}'", gfv), exception);
                return null;
            }
        }
    }
}
