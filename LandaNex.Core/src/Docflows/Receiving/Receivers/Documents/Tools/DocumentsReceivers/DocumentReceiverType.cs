/*
 * Attached versus detached signature receivers, numbered 0 and 1 by default.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Documents.Tools.DocumentsReceivers
{
    public enum DocumentReceiverType
    {
        DocumentWithAttachedSignatureReceiver,
        DocumentWithDetachedSignaturesReceiver
    }
}
