/*
 * Regroups Справка nodes in two passes, keyed on both ПолучДох and ИстДох. Every Справка is saved
 * into a store entry first, and then each entry loads its gathered data under the new root. The
 * store is replaced at the start of each Transform call.
 */
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	public class FormatToDataTransformation2006 : FormatToDataTransformation
	{
		public override DataTree Transform(DataTree sourceDataTree, Schema destinationSchema)
		{
			personalDataStore = new PersonalDataStore2006();
			var destinationDataTree = CreateEmptyDataTree(destinationSchema, sourceDataTree.Settings);
			CopyPersonalData(sourceDataTree, destinationDataTree);
			return destinationDataTree;
		}

		private void CopyPersonalData(DataTree sourceDataTree, DataTree destinationDataTree)
		{
			foreach (var справка in sourceDataTree.RootNode.GetNodeList("Справка"))
				personalDataStore[new PersonalKey2006(справка.GetSingleNode("ПолучДох"), справка.GetSingleNode("ИстДох"))].SaveSourcePersonalData(справка);
			foreach (PersonalData2006 personalData in personalDataStore)
				personalData.LoadPersonalDataToDestination(destinationDataTree.RootNode);
		}

		private static DataTree CreateEmptyDataTree(Schema schema, Settings settings)
		{
			var result = new DataTree(schema, settings);
			result.CreateRootNode();
			return result;
		}

		private PersonalDataStore2006 personalDataStore;
	}
}
