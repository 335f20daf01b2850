/*
 * Empty-content stub for a document that was not received; its UserType comes from the bad
 * transaction info, which is required, and its creation time is the UTC time of construction.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Serializable]
    public class UnreceivedDocument : DocumentStub
    {
        public UnreceivedDocument(IDC dc, [NotNull] IBadTransactionInfo badTransactionInfo)
            : base(dc, new byte[0], DateTime.UtcNow)
        {
            BadTransactionInfo = badTransactionInfo ?? throw new ArgumentNullException(nameof(badTransactionInfo));
        }

        public override string UserType => BadTransactionInfo.GetTransactionUserName();

        public IBadTransactionInfo BadTransactionInfo { get; }
    }
}
