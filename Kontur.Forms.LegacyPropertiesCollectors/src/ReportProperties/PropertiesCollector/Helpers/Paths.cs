/*
 * A list of PaymentOrderPaths paired with an optional predicate over collected properties. The
 * predicate decides whether collection should happen.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public class Paths : List<PaymentOrderPaths>
    {
        private readonly Func<NameValueCollection, bool> needToCollect;

        public Paths(IEnumerable<PaymentOrderPaths> collection) : base(collection)
        {
        }

        public Paths(IEnumerable<PaymentOrderPaths> pathses, Func<NameValueCollection, bool> needToCollect) : base(pathses)
        {
            this.needToCollect = needToCollect;
        }

        public bool NeedToCollect(NameValueCollection properties)
        {
            // Without a predicate (the first constructor, or a null one), collection is always
            // needed.
            return needToCollect == null || needToCollect(properties);
        }
    }
}
