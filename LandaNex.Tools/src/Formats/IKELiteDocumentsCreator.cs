/*
 * Builds typed LandaNex documents from raw stream content plus LandaNexInputProperties: there is
 * one method for each document kind (Fns, Fss, Ion, old Ion, Pfr, Stat, Sfr) and one that returns
 * the base LandaNexDocument. Every argument and result is marked non-null.
 */
using System.IO;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
	public interface IKELiteDocumentsCreator
	{
		[NotNull]
		LandaNexFnsDocument GetLandaNexFnsDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		[NotNull]
		LandaNexFssDocument GetLandaNexFssDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		[NotNull]
		LandaNexIonDocument GetLandaNexIonDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		/// <summary>
		/// A separate method keeps the older Ion document type apart from the current one.
		/// </summary>
		[NotNull]
		LandaNexIonDocumentOld GetLandaNexIonDocumentOld([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		[NotNull]
		LandaNexPfrDocument GetLandaNexPfrDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		[NotNull]
		LandaNexStatDocument GetLandaNexStatDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		[NotNull]
		LandaNexSfrDocument GetLandaNexSfrDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);

		/// <summary>
		/// Returns only the common base type, so callers needing kind-specific members use the
		/// typed methods above.
		/// </summary>
		[NotNull]
		LandaNexDocument GetLandaNexDocument([NotNull] Stream content, [NotNull] LandaNexInputProperties inputProperties);
	}
}
