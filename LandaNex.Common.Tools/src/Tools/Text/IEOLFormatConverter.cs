/*
 * Converts line endings to a chosen EOLFormat, Windows by default; text may be null and the result
 * may be null.
 */
namespace LandaNex.Common.Tools.Tools.Text
{
    using JetBrains.Annotations;
    
    public interface IEOLFormatConverter
    {
        [CanBeNull]
        string Convert(
            [CanBeNull] string text, 
            EOLFormat format = EOLFormat.Windows);
    }
}
