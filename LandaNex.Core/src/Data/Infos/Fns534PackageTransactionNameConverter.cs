/*
 * Replaces the acceptanceResult2Ndfl delivery notification name with the plain acceptanceResult
 * one; any other name, null included, comes back unchanged.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    internal static class Fns534PackageTransactionNameConverter
    {
        public static string Convert(string transactionName)
        {
            if(transactionName == "acceptanceResult2NdflDeliveryNotification")
            {
                transactionName = "acceptanceResultDeliveryNotification";
            }
            return transactionName;
        }
    }
}
