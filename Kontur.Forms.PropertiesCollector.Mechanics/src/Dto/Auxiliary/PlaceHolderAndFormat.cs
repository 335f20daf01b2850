/*
 * Pairs a placeholder with an optional format, which stays null when the constructor gets none.
 */
namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary
{
    internal class PlaceHolderAndFormat : IFormatItem
    {
        public PlaceHolderAndFormat(string placeHolder, string format = null)
        {
            PlaceHolder = placeHolder;
            Format = format;
        }

        public string PlaceHolder { get; }
        public string Format { get; }
    }
}
