/*
 * Wraps DCObjectSerializer so that failures are logged before being rethrown unchanged; a new
 * serializer is created for each call.
 */
using System;
using System.Xml;
using JetBrains.Annotations;
using log4net;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    internal static class LoggableDCSerializer
    {
        [NotNull]
        public static byte[] Serialize(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            try
            {
                return new DCObjectSerializer().Serialize(obj);
            }
            catch (Exception e)
            {
                // Every exception type is logged here, and throw; keeps the original stack trace.
                log.Error("Ошибка сериализации", e);
                throw;
            }
        }

        [NotNull]
        public static TObject Deserialize<TObject>([NotNull] byte[] serializedObject)
        {
            if (serializedObject == null)
                throw new ArgumentNullException("serializedObject");
            try
            {
                return (TObject)new DCObjectSerializer().Deserialize(serializedObject, typeof(TObject));
            }
            catch (XmlException e)
            {
                // Only XmlException is logged, together with the raw input; other failures,
                // including a failed cast to TObject, propagate without logging.
                log.Error("Ошибка десериализации", e);
                log.Error(serializedObject);
                throw;
            }
        }

        [NotNull] private static readonly ILog log = LogManager.GetLogger("");
    }
}
