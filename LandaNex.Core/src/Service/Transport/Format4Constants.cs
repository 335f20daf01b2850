/*
 * Exposes three signature types, organization, inspection and provider, each registered through
 * the base class's GetOrCreate in the private constructor. The nested class has one instance, held
 * in a static field and handed out by SignatureTypes.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	internal static class Format4Constants
	{
		public static SignatureTypesClass SignatureTypes
		{
			get { return SignatureTypesClass.Instance; }
		}

		public class SignatureTypesClass : DCConstants<SignatureTypeObsolete>
		{
			/// <summary>
			/// Private, so Instance is the only way to obtain these types.
			/// </summary>
			private SignatureTypesClass()
			{
				Organization = GetOrCreate(new SignatureTypeObsolete("organizationRepresentative", "представитель организации"));
				Inspection = GetOrCreate(new SignatureTypeObsolete("inspectionRepresentative", "представитель налогового органа"));
				Provider = GetOrCreate(new SignatureTypeObsolete("providerRepresentative", "представитель спецоператора"));
			}

			public SignatureTypeObsolete Organization { get; }
			public SignatureTypeObsolete Inspection { get; }
			public SignatureTypeObsolete Provider { get; }

			internal static readonly SignatureTypesClass Instance = new SignatureTypesClass();
		}
	}
}
