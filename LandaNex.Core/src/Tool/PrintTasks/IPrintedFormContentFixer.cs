/*
 * Returns fixed content for a printed form given its ContentType; the input and the output are
 * declared non-null.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.PrintTasks
{
    public interface IPrintedFormContentFixer
    {
        [NotNull]
        IDataWithSize Fix([NotNull] IDataWithSize content, ContentType contentType);
    }
}
