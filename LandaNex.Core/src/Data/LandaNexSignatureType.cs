using TelnoVik.GARLENOR.LandaNex.Tools.Enumerations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    /// <summary>
    /// Signature roles split into non-PFR and PFR groups; each nested property still yields a
    /// LandaNexSignatureType, so both groups share one value space.
    /// </summary>
    public class LandaNexSignatureType : TypeEnum<LandaNexSignatureType>
    {
        public class NonPfrSignatureType : TypeEnum<LandaNexSignatureType>
        {
            /// <summary>
            /// The string keys are stored and exchanged as-is, so renaming them breaks matching
            /// with existing values.
            /// </summary>
            public static LandaNexSignatureType Organization { get; } = CreateType("organizationRepresentative");

            public static LandaNexSignatureType Provider { get; } = CreateType("providerRepresentative");

            public static LandaNexSignatureType Inspection { get; } = CreateType("inspectionRepresentative");
        }

        public class PfrSignatureType : TypeEnum<LandaNexSignatureType>
        {
            public static LandaNexSignatureType PFRBookkeeper { get; } = CreateType("pfrBookkeeper");

            public static LandaNexSignatureType Chief { get; } = CreateType("chief");

            public static LandaNexSignatureType PFRRepresentative { get; } = CreateType("pfrRepresentative");
        }
    }
}
