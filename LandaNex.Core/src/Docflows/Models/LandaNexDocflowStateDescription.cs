/*
 * Lists the transaction type strings recorded in a docflow's state.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocflowStateDescription
    {
        public string[] TransactionTypes { get; set; }
    }
}
