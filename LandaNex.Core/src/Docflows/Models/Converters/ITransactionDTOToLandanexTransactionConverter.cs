/*
 * Maps an API client transaction DTO to a core LandaNexTransaction; the input and the result are
 * both annotated NotNull.
 */
using JetBrains.Annotations;

using Kontur.LandaNex.Api.Client.V1.Docflows.POCOs;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Converters
{
    public interface ITransactionDTOToLandanexTransactionConverter
    {
        [NotNull]
        LandaNexTransaction Convert([NotNull] TransactionDTO dto);
    }
}
