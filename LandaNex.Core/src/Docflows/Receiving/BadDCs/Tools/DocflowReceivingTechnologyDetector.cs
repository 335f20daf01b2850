/*
 * Answers whether a DC type belongs to a fixed set of seven types by running a LINQ Contains over
 * a private array.
 */
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools
{
    public class DocflowReceivingTechnologyDetector : IDocflowReceivingTechnologyDetector
    {
        public bool WasReceivedUsingDocflowsList(DCType dcType)
        {
            return dcTypesReceivedUsingDocflowList.Contains(dcType);
        }

        /// <summary>
        /// Any type not listed here yields false.
        /// </summary>
        private readonly DCType[] dcTypesReceivedUsingDocflowList = {DCType.Stat, DCType.Fss, DCType.Ion, DCType.Fns534Submission, DCType.Sfr, DCType.Pfr, DCType.Fns};
    }
}
