/*
 * Enum description attribute that also carries filename prefixes; ReportAttachmentTypeDescriptor
 * matches filenames against them, and a member given no prefixes gets an empty array and never
 * matches.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class ReportAttachmentTypeDescriptionAttribute : EnumDescriptionAttribute
    {
        public ReportAttachmentTypeDescriptionAttribute(string description, params string[] filenamePrefixes)
            : base(description)
        {
            FilenamePrefixes = filenamePrefixes;
        }

        public string[] FilenamePrefixes { get; }
    }
}
