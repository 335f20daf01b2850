/*
 * Defines the fixed set of licensable features as static instances, and the private constructor
 * prevents any others. Equality is by reference, which works because the parser only returns these
 * same instances for use as list items and dictionary keys.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    [Immutable]
    public class LicencedFeature
    {
        /// <summary>
        /// Still returned by the features parser for the code ion.
        /// </summary>
        [Obsolete("Старая неиспользуемя функция")]
        public static readonly LicencedFeature ION = new LicencedFeature("ION");

        public static readonly LicencedFeature AutoION = new LicencedFeature("AutoION");
        public static readonly LicencedFeature AutoFNS = new LicencedFeature("AutoFNS");
        public static readonly LicencedFeature AutoExport = new LicencedFeature("AutoExport");

        public static readonly LicencedFeature IgnoreAttachmentsWhenCheckFnsReports = new LicencedFeature("IgnoreAttachmentsWhenCheckFnsReports");
        public static readonly LicencedFeature SupplementaryXslt = new LicencedFeature("SupplementaryXslt");

        private LicencedFeature([NotNull] string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The name is what the licence log prints for each feature.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        private readonly string name;
    }
}
