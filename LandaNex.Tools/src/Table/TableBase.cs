/*
 * Base for table descriptions. Subclasses register columns through CreateScalarReturn, and a
 * column's index is its position in registration order, which GetIndex and AllColumns expose.
 */
using NHibernate.Loader.Custom;
using NHibernate.Type;

using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Table
{
	public abstract  class TableBase : ITableInfo
	{
	    public int GetIndex(ScalarReturn scalarReturn)
	    {
		    // Returns -1 for a ScalarReturn that was not registered here.
		    return allColumns.IndexOf(scalarReturn);
	    }

	    public IList<ScalarReturn> AllColumns
	    {
		    get { return allColumns; }
	    }

	    protected ScalarReturn CreateScalarReturn(NullableType type, string columnName)
		{
			var scalarReturn = new ScalarReturn(type, columnName);
			allColumns.Add(scalarReturn);
			return scalarReturn;
		}

		private readonly IList<ScalarReturn> allColumns = new List<ScalarReturn>();
	}
}
