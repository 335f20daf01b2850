/*
 * Collects properties from the root of the given node's tree. Nothing is added unless the
 * СлЧаст/ИдПол/НО node exists. In that case it adds a description with the year, a form name, that
 * node's value, the ИНН, the КПП and a fixed type string. Each lookup helper returns an empty
 * string when its node is missing, so a missing year leaves a gap in the description.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
    /// <summary>
    /// Класс для сбора свойств для квитанции ИОН
    /// </summary>
    public class IONPropertiesCollector
    {
        public PropertiesCollection GetProperties(DataTreeNode dataTreeNode)
        {
            var result = new PropertiesCollection();
            var root = dataTreeNode.DataTree.RootNode;
            if (root.GetSingleNode("СлЧаст/ИдПол/НО") != null)
            {
                result.Add("AccountDescription", "ИОН запрос за " + GetYear(root) + " год");
                result.Add("FormName", "ИОН запрос");
                result.Add("IDPol", root.GetSingleNode("СлЧаст/ИдПол/НО").Value);
                result.Add("INN", GetINN(root));
                result.Add("KPP", GetKPP(root));
                result.Add("TypeInf", "ЗАПРОСИНФУСЛ");
            }
            return result;
        }

        private string GetINN(DataTreeNode root)
        {
            // The ЮЛ node wins when both branches exist.
            var innul = root.GetSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ЮЛ/ИННЮЛ");
            if (innul != null)
                return innul.Value;
            // The FL branch is looked up by the ИННФЛ element name.
            var innfl = root.GetSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ФЛ/ИННФЛ");
            if (innfl != null)
                return innfl.Value;
            return String.Empty;
        }

        private string GetKPP(DataTreeNode root)
        {
            // КПП is read only from the ЮЛ branch, so a ФЛ sender gets an empty КПП.
            var kppul = root.GetSingleNode("СлЧаст/ОтпрФайл/ИдОтпр/ЮЛ/КПП");
            if (kppul != null)
                return kppul.Value;
            return String.Empty;
        }

        private string GetYear(DataTreeNode root)
        {
            var god = root.GetSingleNode("ИнфЧаст/ГодЗапр");
            if (god != null)
                return god.Value;
            return String.Empty;
        }
    }
}
