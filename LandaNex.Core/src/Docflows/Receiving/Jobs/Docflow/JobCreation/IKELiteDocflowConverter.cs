/*
 * Builds a non-null LandaNexDocflow model from a bad docflow record; the input is annotated
 * NotNull as well.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.JobCreation
{
    public interface IKELiteDocflowConverter
    {
        [NotNull]
        LandaNexDocflow Convert([NotNull] IBadDCInfo badDC);
    }
}
