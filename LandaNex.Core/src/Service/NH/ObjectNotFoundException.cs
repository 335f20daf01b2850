using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NH
{
    /// <summary>
    /// Thrown by Get when no object of the given type has the given id.
    /// </summary>
    public class ObjectNotFoundException : Exception
    {
        public ObjectNotFoundException(Type objectType, Guid objectId)
            : base(string.Format("Объект типа '{0}' с идентификатором '{1}' не найден", objectType, objectId))
        {
            ObjectType = objectType;
            ObjectId = objectId;
        }

        public Type ObjectType { get; private set; }
        public Guid ObjectId { get; private set; }
    }
}
