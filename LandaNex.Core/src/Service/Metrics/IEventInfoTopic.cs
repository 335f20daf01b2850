/*
 * First builder step: choose a topic key, then move on to the path step.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Metrics
{
    public interface IEventInfoTopic
    {
        [NotNull]
        IEventInfoPath WithTopicKey(MetricsConstant.Topic topicKey);
    }
}
