/*
 * Holds either a path to read a value from or a constant value. Each factory leaves the other
 * member null, so callers can tell which kind they have.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public class PathOrValue
    {
        private PathOrValue(string path, string constValue)
        {
            Path = path;
            ConstValue = constValue;
        }

        public string Path { get; private set; }
        public string ConstValue { get; private set; }

        public static PathOrValue CreatePath(string path)
        {
            return new PathOrValue(path, null);
        }

        public static PathOrValue CreateValue(string value)
        {
            return new PathOrValue(null, value);
        }
    }
}
