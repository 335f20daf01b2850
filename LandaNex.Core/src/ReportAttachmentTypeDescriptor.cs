/*
 * Recognises a report attachment type from a filename through the prefixes on each member's
 * ReportAttachmentTypeDescriptionAttribute, and returns that type's description.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.ReflectionHelpers;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class ReportAttachmentTypeDescriptor : EnumDescriptor
    {
        public static ReportAttachmentType GetReportAttachmentType([CanBeNull] string filename)
        {
            if(string.IsNullOrWhiteSpace(filename))
                return ReportAttachmentType.Unknown;

            // The prefix test ignores case and, with a null culture, uses the current culture; if
            // no member's prefixes match, the result is ReportAttachmentType.Unknown.
            return EnumReflectionHelper.FindEnum<ReportAttachmentType, ReportAttachmentTypeDescriptionAttribute>(attribute => System.Array.Exists(attribute.FilenamePrefixes, prefix => filename.StartsWith(prefix, true, null)), ReportAttachmentType.Unknown);
        }

        public static string GetAttachmentDescription([CanBeNull] string filename)
        {
            return GetEnumDescription(GetReportAttachmentType(filename));
        }
    }
}
