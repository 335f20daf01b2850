/*
 * AppendIfNeeded may add a delivery-notification job for an IFnsIonDC. Unlike the generic Fns534
 * appender, it takes no createJob delegate, so it builds the job itself.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.Fns534.Ion
{
    public interface IFns534IonSendDeliveryNotificationJobAppender
    {
        bool AppendIfNeeded([NotNull] IAccount account, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocument landaNexDocument, [NotNull] IFnsIonDC ionDc);
    }
}
