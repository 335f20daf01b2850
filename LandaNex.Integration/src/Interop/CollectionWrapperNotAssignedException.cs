/*
 * Thrown by CollectionWrapper.Check when a member is used before Assign has supplied a collection.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    public class CollectionWrapperNotAssignedException : Exception
    {
        public CollectionWrapperNotAssignedException()
            : base("Экземпляру CollectionWrapper не присвоен необходимый ICollection")
        {
        }
    }
}
