/*
 * Readable data source: GetStream hands out a Stream and IsAvailable reports availability.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
	public interface IData
	{
		Stream GetStream();
		bool IsAvailable { get; }
	}
}
