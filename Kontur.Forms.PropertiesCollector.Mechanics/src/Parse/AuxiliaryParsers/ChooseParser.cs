/*
 * Splits a 'choose' element into ordered (condition, branch) pairs. Each 'then' is paired with the
 * most recent 'if' or 'elseIf', and each 'else' is paired with null. Because the method is an
 * iterator, every check, including the child count, runs only when the caller enumerates, and an
 * error surfaces at the child that causes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Parse.AuxiliaryParsers
{
    internal static class ChooseParser
    {
        public static IEnumerable<(XElement, XElement)> Parse(XElement choose)
        {
            if (choose.Elements().Count() < 2)
                throw new InvalidOperationException("Элемент 'choose' должен иметь больше 1 ребенка: 'if', 'elseIf', 'then' или 'else'");

            // Holds the pending 'if' or 'elseIf' that is waiting for its 'then'.
            XElement condition = null;

            foreach (XElement branch in choose.Elements())
            {
                string tagName = branch.Name.LocalName;
                switch (tagName)
                {
                    case "if":
                    case "elseIf":
                        // A condition that is still pending means two conditions came with no
                        // 'then' between them.
                        if (condition != null)
                            throw new InvalidOperationException("Не может быть два 'if' подряд");
                        break;
                    case "then":
                        if (condition == null)
                            throw new InvalidOperationException("Перед 'then' должен быть 'if' или 'elseIf'");
                        else
                            yield return (condition, branch);
                        break;
                    case "else":
                        yield return (null, branch);
                        break;
                    default:
                        throw new InvalidOperationException($"Один из детей элемента 'choose' ('{branch.Name.LocalName}') не является 'if', 'elseIf', 'then' или 'else'");
                }

                // Example: if A, then B, elseIf C, then D, else E yields (A,B), (C,D), (null,E).
                // 'then' clears the pending condition and 'else' leaves it unchanged. A condition
                // with no later 'then' produces no pair.
                if (tagName == "then")
                    condition = null;
                else if (tagName != "else")
                    condition = branch;
            }
        }
    }
}
