/*
 * Runs three structural checks on a loaded 2-НДФЛ XML tree that the format schema alone does not
 * express, and collects the findings in an ErrorLog instead of throwing. Check stores the root and
 * a new log in fields, and the private checks then read that root. They report through AddError or
 * AddWarning, which build the same message suffix and the same source path. Each call to Check
 * starts a new log, so the log returned by one call never holds entries from an earlier call.
 */
using System;
using System.Linq;
using System.Xml;

using TelnoVik.GARLENOR.DOM;

namespace TelnoVik.GARLENOR.Forms.Ndfl2
{
    internal class KnownNdfl2Errors
    {
        public ErrorLog Check(XmlElement rootFileElement)
        {
            // Only an element named exactly НДФЛ2 is accepted. A null or differently named root
            // raises ArgumentException before any field changes.
            if (rootFileElement == null || rootFileElement.Name != "НДФЛ2")
                throw new ArgumentException("Ожидается корневой элемент документа", "rootFileElement");
            rootElement = rootFileElement;
            errorLog = new ErrorLog();
            Check1();
            Check2();
            Check3();
            return errorLog;
        }

        private void Check1()
        {
            // The leading // matches ПравоВыч at any depth, so every deduction entry in the
            // document is checked.
            foreach (XmlElement element in rootElement.SelectNodes("//СтандИмущВычет/ПравоВыч"))
                if (element.SelectNodes("КодВыч").Count != 1 || element.SelectNodes("СумВычет").Count != 1)
                    AddError("В узле ПравоВыч должен быть ровно один подузел КодВыч и ровно один подузел СумВычет", element);
        }

        private void Check2()
        {
            foreach (XmlElement element in rootElement.SelectNodes("//ИнфЧаст"))
                if (element.SelectNodes("СтандИмущВычет").Count > 1)
                    AddError("В узле ИнфЧаст должно быть не более одного подузла СтандИмущВычет", element);
        }

        private void Check3()
        {
            // A rate outside the allowed list is an error, but only a warning when the Статус read
            // two levels up is 2. For example, Ставка 20 with Статус 2 gives a warning, and with
            // Статус 1 or no Статус it gives an error. Ставка "13.5" fails int.Parse and is an
            // error whatever the status.
            foreach (XmlElement element in rootElement.SelectNodes("//Ставка"))
            {
                try
                {
                    int rate = int.Parse(element.InnerText);
                    var statusElement = (XmlElement)element.SelectSingleNode("../../ПолучДох/Статус");
                    // A missing or non-numeric Статус becomes 0 through TryParse, which leads to
                    // the error branch.
                    int status = statusElement != null ? TryParse(statusElement.InnerText) : 0;
                    if (!new[] {9, 13, 15, 30, 35}.Contains(rate))
                    {
                        if (status == 2)
                            AddWarning("Значение узла Ставка должно быть одним из следующих: 9, 13, 15, 30, 35", element);
                        else
                            AddError("Значение узла Ставка должно быть одним из следующих: 9, 13, 15, 30, 35", element);
                    }
                }
                catch (FormatException)
                {
                    AddError("Значение узла Ставка должно быть одним из следующих: 9, 13, 15, 30, 35", element);
                }
            }
        }

        /// <summary>
        /// Returns 0 for any input it cannot parse instead of throwing, so an unreadable status
        /// never equals 2.
        /// </summary>
        private static int TryParse(string value)
        {
            try
            {
                return int.Parse(value);
            }
            catch
            {
                return 0;
            }
        }

        private void AddWarning(string messageTemplate, XmlElement sourceElement)
        {
            // Every entry gets the person's name and rate appended through {0} and {1}. The
            // templates passed in contain no braces of their own.
            messageTemplate += " (ФИО: {0}, ставка: {1})";
            errorLog.Add(new Error(
                                 string.Format(messageTemplate, GetФИО(sourceElement), GetСтавка(sourceElement)),
                                 new StringErrorSource(GetElementPath(sourceElement)),
                                 ErrorLevel.Warning));
        }

        private void AddError(string messageTemplate, XmlElement sourceElement)
        {
            messageTemplate += " (ФИО: {0}, ставка: {1})";
            errorLog.Add(new Error(
                                 string.Format(messageTemplate, GetФИО(sourceElement), GetСтавка(sourceElement)),
                                 new StringErrorSource(GetElementPath(sourceElement)),
                                 ErrorLevel.Error));
        }

        private string GetФИО(XmlElement element)
        {
            try
            {
                // The union finds the name block either under ФизЛицо of the enclosing ИнфЧаст or
                // under ПолучДох of the enclosing Справка. SelectSingleNode takes the first match
                // in document order.
                const string xpath = "ancestor::ИнфЧаст/child::ФизЛицо/ФИО " +
                                     "| ancestor::Справка/child::ПолучДох/ФИО";
                var node = (XmlElement)element.SelectSingleNode(xpath);
                if (node == null)
                    return string.Empty;
                // A missing Фамилия or Имя throws NullReferenceException here, which is caught
                // below so the message gets an empty name. A missing Отчество leaves a trailing
                // space.
                string lastName = node.SelectSingleNode("Фамилия").InnerText;
                string firstName = node.SelectSingleNode("Имя").InnerText;
                string middleName = node.SelectSingleNode("Отчество") == null ? "" : node.SelectSingleNode("Отчество").InnerText;
                return lastName + " " + firstName + " " + middleName;
            }
            catch (NullReferenceException)
            {
                return string.Empty;
            }
        }

        private string GetСтавка(XmlElement element)
        {
            try
            {
                // Takes the first Ставка in document order under the enclosing ИнфЧаст or Справка.
                // With neither ancestor, the null result is caught and an empty string is used.
                const string xpath = "ancestor::ИнфЧаст//Ставка | ancestor::Справка//Ставка";
                return element.SelectSingleNode(xpath).InnerText;
            }
            catch (NullReferenceException)
            {
                return string.Empty;
            }
        }

        private string GetElementPath(XmlElement element)
        {
            string elementPath = string.Empty;
            // Walks up with parent::*, which stops at the document element, so the result starts
            // at the root, e.g. "/НДФЛ2/.../Ставка".
            for (XmlElement node = element; node != null; node = (XmlElement)node.SelectSingleNode("parent::*"))
                elementPath = "/" + node.LocalName + elementPath;
            return elementPath;
        }

        private XmlElement rootElement;
        private ErrorLog errorLog;
    }
}
