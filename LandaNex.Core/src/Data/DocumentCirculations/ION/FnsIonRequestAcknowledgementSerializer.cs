using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
	/// <summary>
	/// Сериализатор для чтения xml файла FnsIonRequestAcknowledgement
	/// </summary>
	public class FnsIonRequestAcknowledgementSerializer : DocumentSerializer<FnsIonRequestAcknowledgement>
	{
        /// <summary>
        /// Passes null to the base serializer; nothing request-specific is configured for reading
        /// acknowledgements.
        /// </summary>
        public FnsIonRequestAcknowledgementSerializer() : base(null)
        {
        }
    }
}
