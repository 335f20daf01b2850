/*
 * Sends a Format4 package and handles the server's reply. Send logs the package description,
 * serializes it and hands the bytes to the subclass's SendPackage. It then optionally stores the
 * server's reception time on the document circulation and turns a negative reply into a
 * KEWebServiceException. Finally it records the transaction id against the package's document
 * circulation. Subclasses supply the transport and may override the error text and server info.
 */
using System;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.PFR;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4
{
    public abstract class PackageFormat4SenderBase : IPackageFormat4Sender
    {
        protected PackageFormat4SenderBase([NotNull] IDCManager dcManager, IReceivedPackageManager receivedPackageManager)
        {
            this.dcManager = dcManager;
            this.receivedPackageManager = receivedPackageManager;
        }

        public SendPackageFormat4Response Send(IAccount account, ISubject sender, [NotNull] Package package, IDC packageDC, bool updateSendTime)
        {
            // A fresh transformer is created per call and is not shared with other calls.
            PackageTransformerFormat4 packageTransformer = new PackageTransformerFormat4();
            // Logging happens before serialization, so the package is recorded even when sending
            // fails.
            packageLogger.LogPackage4(package);
            byte[] data = packageTransformer.Serialize(package);
            SendPackageFormat4Response response = SendPackage(account, data, sender);
            if(updateSendTime)
            {
                // The send time is written only when the reply carries a reception result with a
                // send date. A missing ReceptionResult leaves the stored time unchanged.
                DateTime? responseSendDateTime = response.ReceptionResult?.SendDateTime;
                if(responseSendDateTime != null)
                    dcManager.UpdateSendTime(package.DCId, responseSendDateTime.Value);
            }
            // OnNegativeResponse can throw. In that case the transaction id below is never
            // recorded.
            if(!response.Positive)
                OnNegativeResponse(account, sender, response);
            // Reached for positive replies and for negative replies that did not throw, such as an
            // already-existing transfer.
            if(response.TransactionId != null)
                receivedPackageManager.Add(response.TransactionId.Value, packageDC);
            return response;
        }

        protected virtual string GetMessageOnError(SendPackageFormat4Response response, ISubject sender)
        {
            return "Сервер сообщает об ошибке: " + response.ExceptionMessage + "\nТип ошибки: " + response.ExceptionType + ".";
        }

        protected virtual ServerInfo GetServerInfo(IAccount account)
        {
            // The base class has no transport, so the exception carries no server info unless a
            // subclass overrides this.
            return null;
        }

        private void OnNegativeResponse(IAccount account, ISubject sender, SendPackageFormat4Response response)
        {
            // A duplicate transfer reported by the server is not treated as an error: Send returns
            // the negative response normally.
            if(response.ExceptionType == "PackageTransferAlreadyExistsException") return;
            string messageOnError = GetMessageOnError(response, sender);
            // An override that returns null or empty text suppresses the exception, and the
            // negative response is returned to the caller.
            if(string.IsNullOrEmpty(messageOnError))
                return;

            throw new KEWebServiceException(new TransactionTransportException(messageOnError), GetServerInfo(account), null);
        }

        private readonly IDCManager dcManager;
        private readonly IReceivedPackageManager receivedPackageManager;
        private readonly PackageDescriptionLogger packageLogger = new PackageDescriptionLogger(LogManager.GetLogger("KEWebService"));
        protected abstract SendPackageFormat4Response SendPackage(IAccount account, byte[] data, ISubject sender);
    }
}
