/*
 * Binds documents of exactly type DeliveryNotificationDocument inside an Fns534ReportDC to the
 * DeliveryNotificationToText resource with HTML output.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    [UsedImplicitly]
    public class FnsDeliveryNotificationDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        /// <summary>
        /// The ION delivery-notification description reuses this resource; only the DC type
        /// separates the two.
        /// </summary>
        public FnsDeliveryNotificationDocumentXsltInfo()
            : base(
                typeof(Data.DocumentCirculations.Fns534.Fns534ReportDC),
                typeof(Data.DocumentCirculations.Fns534.DeliveryNotificationDocument),
                Resources.DeliveryNotificationToText,
                XsltTransformationType.Html)
        {
        }
    }
}
