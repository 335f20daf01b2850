/*
 * Reads and applies the stored length constraint of LetterDocument's topic through
 * NHibernateFieldTruncator, keyed by LetterDocument._Topic. A new truncator is built on each call,
 * so nothing is kept between calls.
 */
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter
{
    public static class LetterDocumentConstraints
    {
        public static int GetLetterTopicConstraint()
        {
            return TopicFieldTruncator().GetPropertyLengthConstraint(LetterDocument._Topic);
        }

        public static string GetTopic(string topic)
        {
            return TopicFieldTruncator().GetString(LetterDocument._Topic, topic);
        }

        private static NHibernateFieldTruncator TopicFieldTruncator()
        {
            return new NHibernateFieldTruncator(typeof (LetterDocument));
        }
    }
}
