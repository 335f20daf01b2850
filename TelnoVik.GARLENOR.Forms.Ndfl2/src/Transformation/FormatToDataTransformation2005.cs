/*
 * Regroups ИнфЧаст nodes in two passes. First, every ИнфЧаст is saved into the store entry for a
 * key built from its ФизЛицо. Then each stored entry writes one Данные_о_налогоплательщике under
 * the new root. Transform creates a new store on every call, so nothing carries over from an
 * earlier call.
 */
using TelnoVik.GARLENOR.DOM;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.Forms.Ndfl2.Transformation
{
	public class FormatToDataTransformation2005 : FormatToDataTransformation
	{
		public override DataTree Transform(DataTree sourceDataTree, Schema destinationSchema)
		{
			personalDataStore = new PersonalDataStore();
			var destinationDataTree = CreateEmptyDataTree(destinationSchema, sourceDataTree.Settings);
			CopyPersonalData(sourceDataTree, destinationDataTree);
			return destinationDataTree;
		}

		private void CopyPersonalData(DataTree sourceDataTree, DataTree destinationDataTree)
		{
			foreach (var справка in sourceDataTree.RootNode.GetNodeList("ИнфЧаст"))
				personalDataStore[new PersonalKey(справка.GetSingleNode("ФизЛицо"))].SaveSourcePersonalData(справка);
			foreach (PersonalData2005 personalData in personalDataStore)
				personalData.LoadPersonalDataToDestination(destinationDataTree.RootNode);
		}

		private static DataTree CreateEmptyDataTree(Schema schema, Settings settings)
		{
			var result = new DataTree(schema, settings);
			result.CreateRootNode();
			return result;
		}

		private PersonalDataStore personalDataStore;
	}
}
