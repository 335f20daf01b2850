/*
 * Contract for building a tree under a destination schema from a source data tree.
 */
using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	public abstract class DataToFormatTransformation
	{
		public abstract DataTree Transform(DataTree sourceDataTree, TelnoVik.GARLENOR.DOM.Storage.Schema.Schema destinationSchema, bool corporatePerson);
	}
}
