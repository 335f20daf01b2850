/*
 * Turns payment data in a report's XML into a JSON string, and runs only for forms whose
 * "returnPaymentProperties" property is "1". The constructor picks the path set for the form once.
 * CollectProperty then walks each path group: it selects the repeated elements and lets ReadData
 * read each one. ReadData reads in one of four ways, chosen by GeneralKey, and collects the KBK,
 * OKTMO and sum values into rows. The rows are then gathered into one PaymentOrder and serialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Kontur.Forms.LegacyPropertiesCollectors.Highlander.Common;
using Kontur.FormsClassification.Core;
using Newtonsoft.Json;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public class PaymentOrderHelper : IPaymentOrderHelper
    {
        private readonly Paths paths;
        public PaymentOrderHelper(int gfv, IClassificationSnapshot classificationSnapshot)
        {
            var usePaymentOrdersValue = classificationSnapshot.Classification.GetForm(gfv).Properties["returnPaymentProperties"];
            // Any property value other than "1" leaves paths null, so NeedCollect returns false
            // and CollectProperty throws.
            paths = usePaymentOrdersValue == "1" ? PaymentOrderPathsByGfv.FindByGfv(gfv) : null;
        }

        public bool NeedCollect(NameValueCollection properties) => paths?.NeedToCollect(properties) ?? false;
        public string PropertyName => "paymentOrderJson";
        public string CollectProperty(XDocument document, string signDate, string period, string year, string periodCode)
        {
            if (document == null)
                return null;
            // A null document returns before this check, so it yields null even for forms with no
            // paths.
            if (paths == null)
                throw new InvalidOperationException("Can't collect if no paths for this");
            // A null period or signDate becomes an empty string, while year and periodCode pass
            // through as given.
            var paymentOrder = new PaymentOrder(period ?? string.Empty, signDate ?? string.Empty, year, periodCode);
            foreach (var paymentOrderPaths  in paths)
            {
                var xmlSubstrings = document.XPathSelectElements(paymentOrderPaths.GeneralMultipleElement);
                foreach (var substring in xmlSubstrings)
                {
                    // ReadData may return a lazy sequence, which ToList runs; for Auto mode the
                    // attribute check and any exception also happen there.
                    var payment = ReadData(substring, paymentOrderPaths);
                    if (payment != null)
                        paymentOrder.AddPaymentInfos(payment.ToList());
                }
            }
            return JsonConvert.SerializeObject(paymentOrder);
        }

        private IEnumerable<PaymentOrderData> ReadData(XElement element, PaymentOrderPaths paymentOrderPaths)
        {
            switch (paymentOrderPaths.GeneralKey)
            {
                case GeneralKey.Kbk:
                    return ReadByKbk(element, paymentOrderPaths);
                case GeneralKey.Oktmo:
                    return ReadByOktmo(element, paymentOrderPaths);
                case GeneralKey.Auto:
                    return ReadAuto(element, paymentOrderPaths);
                default:
                    return SimpleRead(element, paymentOrderPaths);
            }
        }

        /// <summary>
        /// Built with yield, so nothing here runs, the precondition check included, until the
        /// result is enumerated.
        /// </summary>
        private static IEnumerable<PaymentOrderData> ReadAuto(XElement element, PaymentOrderPaths paymentOrderPaths)
        {
            if (!(paymentOrderPaths.Kbk.Path != null && PathHelper.IsAttribute(paymentOrderPaths.Kbk.Path)
                  && paymentOrderPaths.Oktmo.Path != null && PathHelper.IsAttribute(paymentOrderPaths.Oktmo.Path)
                  && paymentOrderPaths.Amount.Path != null && PathHelper.IsAttribute(paymentOrderPaths.Amount.Path)))
                throw new InvalidOperationException("Auto mode support only paths to attributes");
            // The reader starts at the matched element, so each path below is rewritten to begin
            // with that element's own name rather than the whole document path.
            var reader = element.CreateReader();
            var locator = new PathLocator();
            var currentPayment = new PaymentOrderData();
            var yieldElementPath = GetYieldElementPath(paymentOrderPaths);
            var kbkPath = ReplaceFirstTokenOnElement(paymentOrderPaths.GeneralMultipleElement, paymentOrderPaths.Kbk.Path);
            // Each registered path fills one field of the shared currentPayment from an attribute
            // when its element starts and clears that field when the element ends.
            Add(locator, kbkPath, reader,
                val => currentPayment.KBK = val,
                () => currentPayment.KBK = null);
            var oktmoPath = ReplaceFirstTokenOnElement(paymentOrderPaths.GeneralMultipleElement, paymentOrderPaths.Oktmo.Path);
            Add(locator, oktmoPath, reader,
                val => currentPayment.OKTMO = val,
                () => currentPayment.OKTMO = null);
            var amountPath = ReplaceFirstTokenOnElement(paymentOrderPaths.GeneralMultipleElement, paymentOrderPaths.Amount.Path);
            Add(locator, amountPath, reader,
                val => currentPayment.Sum = val,
                () => currentPayment.Sum = null);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        locator.StartElement(reader.Name);
                        // A self-closing element produces no EndElement node, so it must be both
                        // yielded and closed here.
                        if (!reader.IsEmptyElement)
                            break;
                        if (locator.CurrentPath == yieldElementPath)
                        {
                            // currentPayment is reused for every row, so a clone is yielded to
                            // keep the rows separate.
                            yield return currentPayment.Clone();
                        }
                        locator.EndElement();
                        break;
                    case XmlNodeType.EndElement:
                        // Yielding before locator.EndElement takes the snapshot before the end
                        // callbacks clear the values.
                        if (locator.CurrentPath == yieldElementPath)
                        {
                            yield return currentPayment.Clone();
                        }
                        locator.EndElement();
                        break;
                }
            }
        }

        private static string ReplaceFirstTokenOnElement(string generalElement, string relativePath)
        {
            var elementFirstToken = PathHelper.SplitPath(generalElement).Last();
            var restedPath = PathHelper.SplitPath(relativePath).Skip(1);
            return PathHelper.JoinPath((new []{elementFirstToken}).Concat(restedPath));
        }

        private static void Add(PathLocator locator, string path,  XmlReader reader, Action<string> set, Action clear)
        {
            var element = PathHelper.GetPathToElement(path);
            var attr = PathHelper.GetAttributeName(path);
            locator.AddOnStart(element, () =>
            {
                if (reader.MoveToAttribute(attr))
                    set(reader.Value);
                reader.MoveToElement();
            });
            locator.AddOnEnd(element, clear);
        }

        private static string GetYieldElementPath(PaymentOrderPaths paymentOrderPaths)
        {
            // The longest path string, counted in characters and not in depth, picks the element
            // whose close emits a row: among lengths 12, 9 and 14, the 14-character path wins.
            var elementPath = new[] { paymentOrderPaths.Amount.Path, paymentOrderPaths.Kbk.Path, paymentOrderPaths.Oktmo.Path }.OrderByDescending(x=>x.Length).First();
            return ReplaceFirstTokenOnElement(paymentOrderPaths.GeneralMultipleElement, PathHelper.GetPathToElement(elementPath));
        }

        private IEnumerable<PaymentOrderData> ReadByOktmo(XElement element, PaymentOrderPaths paymentOrderPaths)
        {
            // The single OKTMO applies to every row. The number of rows equals the number of KBKs
            // found, paired with the amounts by index: with 3 KBKs and 2 amounts, the third row
            // has a null Sum, and any amounts beyond the KBK count are dropped.
            var oktmo = ReadValueOrEvaluatePathForAttributeOrElement(element, paymentOrderPaths.Oktmo);
            var enumerableKbk = ReadValueOrEvaluatePathForAttributesOrElements(element, paymentOrderPaths.Kbk);
            var enumerableAmounts = ReadValueOrEvaluatePathForAttributesOrElements(element, paymentOrderPaths.Amount);
            // Both sequences are materialized so that ElementAtOrDefault indexes into a list
            // instead of re-evaluating the query.
            var kbks = enumerableKbk as IList<string> ?? enumerableKbk.ToList();
            var amounts = enumerableAmounts as IList<string> ?? enumerableAmounts.ToList();
            return kbks.Select((kbk, i) => new PaymentOrderData
            {
                Sum = amounts.ElementAtOrDefault(i),
                OKTMO = oktmo ?? string.Empty,
                KBK = kbk
            });
        }

        private IEnumerable<PaymentOrderData> ReadByKbk(XElement element, PaymentOrderPaths paymentOrderPaths)
        {
            // Mirrors ReadByOktmo: one KBK per element, one row per OKTMO, sums paired by index
            // and null when missing.
            var kbk = ReadValueOrEvaluatePathForAttributeOrElement(element, paymentOrderPaths.Kbk);
            var enumerableOktmo = ReadValueOrEvaluatePathForAttributesOrElements(element, paymentOrderPaths.Oktmo);
            var enumerableAmounts = ReadValueOrEvaluatePathForAttributesOrElements(element, paymentOrderPaths.Amount);
            var oktmos = enumerableOktmo as IList<string> ?? enumerableOktmo.ToList();
            var amounts = enumerableAmounts as IList<string> ?? enumerableAmounts.ToList();

            return oktmos.Select((oktmo, i) => new PaymentOrderData
            {
                Sum = amounts.ElementAtOrDefault(i),
                OKTMO = oktmo ?? string.Empty,
                KBK = kbk
            });
        }

        private IEnumerable<PaymentOrderData> SimpleRead(XElement element, PaymentOrderPaths paymentOrderPaths)
        {
            var oktmo = ReadValueOrEvaluatePathForAttributeOrElement(element, paymentOrderPaths.Oktmo);
            var kbk = ReadValueOrEvaluatePathForAttributeOrElement(element, paymentOrderPaths.Kbk);
            var enumerableAmounts = ReadValueOrEvaluatePathForAttributesOrElements(element, paymentOrderPaths.Amount);
            var amounts = enumerableAmounts as IList<string> ?? enumerableAmounts.ToList();
            // One row per amount; a null OKTMO becomes empty, but KBK may stay null.
            return amounts.Select((amount, _) => (new PaymentOrderData()
            {
                Sum = amount,
                OKTMO = oktmo ?? string.Empty,
                KBK = kbk
            }));
        }

        private string ReadValueOrEvaluatePathForAttributeOrElement(XElement element, PathOrValue pathOrValue)
        {
            if (pathOrValue == null)
                return null;
            // A null Path means the value is a constant and no XPath is evaluated.
            if (pathOrValue.Path == null)
                return pathOrValue.ConstValue;

            var value = element.XPathEvaluate(pathOrValue.Path);
            var stringValue = value as string;
            if (stringValue != null)
                return stringValue;

            // Whether the path contains "@" decides whether the node set holds attributes or
            // elements; only the first node's value is used, and an empty set gives null.
            return pathOrValue.Path.Contains("@")
                ? ((IEnumerable)value).Cast<XAttribute>().FirstOrDefault()?.Value
                : ((IEnumerable)value).Cast<XElement>().FirstOrDefault()?.Value;
        }

        private IEnumerable<string> ReadValueOrEvaluatePathForAttributesOrElements(XElement element, PathOrValue pathOrValue)
        {
            // Unlike the single-value reader, this ignores ConstValue, so a constant-only field
            // yields an empty list and thus no rows when it drives the row count.
            if (pathOrValue?.Path == null)
                return new List<string>();

            if (pathOrValue.Path.Contains("@"))
                return ((IEnumerable) element.XPathEvaluate(pathOrValue.Path)).Cast<XAttribute>().Select(a => a.Value).ToList();

            var value = element.XPathEvaluate(pathOrValue.Path);
            var stringValue = value as string;
            return stringValue != null
                ? new List<string> { stringValue }
                : ((IEnumerable)value).Cast<XElement>().Select(a => a.Value).ToList();
        }
    }
}
