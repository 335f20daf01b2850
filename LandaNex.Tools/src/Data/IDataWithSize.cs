/*
 * IData that also reports its Size as a long, so sizes past int.MaxValue fit.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
	public interface IDataWithSize : IData
	{
		long Size { get; }
	}
}
