/*
 * Says, for a docflow kind, whether its docflows were received through the docflows list.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.BadDCs.Tools
{
    public interface IDocflowReceivingTechnologyDetector
    {
        bool WasReceivedUsingDocflowsList(DCType dcType);
    }
}
