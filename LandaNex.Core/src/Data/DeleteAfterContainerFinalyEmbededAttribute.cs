/*
 * Attribute that can carry an optional message string, which is stored in a private field.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    using System;

    public class DeleteAfterContainerFinalyEmbededAttribute : Attribute
    {
        private readonly string message;

        public DeleteAfterContainerFinalyEmbededAttribute()
        {
        }

        public DeleteAfterContainerFinalyEmbededAttribute(string message)
        {
            this.message = message;
        }
    }
}
