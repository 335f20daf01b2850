/*
 * Lists all columns as NHibernate ScalarReturn entries and maps a column to its int index.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using NHibernate.Loader.Custom;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Table
{
	public interface ITableInfo
	{
		int GetIndex(ScalarReturn scalarReturn);

		IList<ScalarReturn> AllColumns { get; }
	}
}
