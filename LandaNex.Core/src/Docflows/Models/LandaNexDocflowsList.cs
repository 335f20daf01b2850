/*
 * Holds a docflow array alongside a separate 64-bit TotalCount value.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocflowsList
    {
        public long TotalCount { get; set; }
        public LandaNexDocflow[] Docflows { get; set; }
    }
}
