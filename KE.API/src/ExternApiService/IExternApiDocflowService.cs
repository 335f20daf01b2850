/*
 * Reads, resends and follows the links of one docflow kind's transactions.
 */
using System;

using KE.API.Tools.Http.Xml;
using KE.API.TransportObjects;

namespace KE.API.ExternApiService
{
    /// <summary>
    /// The transactions of one kind of docflow.
    /// </summary>
    public interface IExternApiDocflowService
    {
        /// <summary>
        /// Fetches the transaction at a link's own address.
        /// </summary>
        ExternTransaction GetDocflowTransaction(Link transactionLink);

        /// <summary>
        /// Fetches one transaction of a docflow for the given AUO.
        /// </summary>
        ExternTransaction GetDocflowTransaction(AUO auo, Guid docflowId, Guid transactionId);

        /// <summary>
        /// Sends a further transaction into an existing docflow.
        /// </summary>
        ExternTransaction SendTransaction(AUO auo, Guid docflowId, ExternTransaction transaction);
    }
}
