/*
 * Gathers report properties by walking a data tree depth-first, parent before children, and
 * evaluating every property formula declared on each node's schema node. Because
 * PropertiesCollection keeps the first value for a name, a property met earlier in that order wins
 * over later ones. A failing formula is recorded as an error on its node, at the level the schema
 * gives, and collection goes on.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public static class PropertiesCollector
    {
        public static void AddCorrectionNumberForSpirt(this PropertiesCollection properties, DataTreeNode dataTreeNode)
        {
            // Reads the first correction-number node anywhere in the document.
            var correctionNumber = Helpers.Maybe.Return(dataTreeNode.GetSingleNode("//Номер_корректировки"), treeNode => treeNode.Value);
            // The indexer assignment replaces the value, bypassing the first-wins Add, but only
            // when NumKorr is empty and a correction number was found.
            if (string.IsNullOrEmpty(properties["NumKorr"]) && !string.IsNullOrEmpty(correctionNumber))
                properties["NumKorr"] = correctionNumber;
        }

        public static PropertiesCollection GetProperties(DataTreeNode dataTreeNode)
        {
            var properties = new PropertiesCollection();
            RecursiveCollectProperties(dataTreeNode, properties);
            return properties;
        }

        private static void RecursiveCollectProperties(DataTreeNode dataTreeNode, PropertiesCollection properties)
        {
            CollectProperties(dataTreeNode, properties);
            dataTreeNode.GetNodeList("*").ForEach(child => RecursiveCollectProperties(child, properties));
        }

        private static void CollectProperties(DataTreeNode dataTreeNode, PropertiesCollection properties)
        {
            foreach (var propertySchemaTreeNode in dataTreeNode.CorrespondingSchemaTreeNode.GetNodeList("property"))
                CalculateProperty(dataTreeNode, propertySchemaTreeNode, properties);
        }

        private static void CalculateProperty(DataTreeNode dataTreeNode,
                                              Storage.Schema.SchemaTreeNode propertySchemaTreeNode,
                                              PropertiesCollection properties)
        {
            string formula = propertySchemaTreeNode.GetAttribute("formula");
            // Error is the default level; a non-empty error_level attribute overrides it.
            ErrorLevel errorLevel = ErrorLevel.Error;
            string errorLevelValue = propertySchemaTreeNode.GetAttribute("error_level");
            if (errorLevelValue != "")
                errorLevel = ErrorLevel.Parse(errorLevelValue);
            Calculator calculator = dataTreeNode.DataTree.Calculator;
            try
            {
                // Each property is evaluated in the context of the node that declares it, with the
                // tree's settings.
                object result = calculator.Calculate(dataTreeNode, null, dataTreeNode.DataTree.Settings, formula);
                properties.Add(propertySchemaTreeNode.GetAttribute("name"),
                               Helpers.Maybe.Return(result, r => r.ToString()));
            }
            catch (System.Exception err)
            {
                dataTreeNode.AddError("Ошибка при сборе информации об отчете: " + err.Message, errorLevel);
            }
        }
    }
}
