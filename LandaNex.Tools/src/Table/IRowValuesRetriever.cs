/*
 * Reads a typed value from a row, either by NHibernate ScalarReturn or by index.
 */
using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Table
{
	public interface IRowValuesRetriever
	{
		T Get<T>(ScalarReturn scalarReturn);

		T Get<T>(int index);
	}
}
