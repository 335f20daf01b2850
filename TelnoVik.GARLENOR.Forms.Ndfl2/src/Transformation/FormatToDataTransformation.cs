/*
 * Contract for rebuilding a data tree under a destination schema from a format tree.
 */
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	public abstract class FormatToDataTransformation
	{
		public abstract DataTree Transform(DataTree sourceDataTree, Schema destinationSchema);
	}
}
