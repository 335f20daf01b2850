/*
 * Pairs a writable Stream with GetData, which yields the built IDataWithSize.
 */
using System.IO;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
	public interface IDataBuilder
	{
		Stream GetWritableStream();

		IDataWithSize GetData();
	}
}
