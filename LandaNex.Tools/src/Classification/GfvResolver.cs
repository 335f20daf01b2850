/*
 * Checks whether a gfv number is an Nds 2015 attachment by asking the provider's current snapshot
 * on every call, so an updated classification is seen without recreating this object.
 */
using System;
using Kontur.FormsClassification.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
    public class GfvResolver: IGfvResolver
    {
        private readonly IClassificationProvider classificationProvider;

        public GfvResolver([NotNull] IClassificationProvider classificationProvider)
        {
            this.classificationProvider = classificationProvider ?? throw new ArgumentNullException(nameof(classificationProvider));
        }

        public bool IsNds2015Attachment(int gfv)
        {
            return classificationProvider.Snapshot
                .ClassificationTrash.IsNds2015Attachment(gfv);
        }
    }
}
