/*
 * Base class for the warrant errors. It keeps the organization involved and uses the server
 * message as the exception text, replacing a null message with an empty string.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public class WarrantException : ApplicationException
    {
        /// <summary>
        /// The constructor is protected, so only subclasses can be created.
        /// </summary>
        protected WarrantException([CanBeNull] string serverMessage, IOrganization organization)
            : base(serverMessage ?? "")
        {
            Organization = organization;
        }

        public IOrganization Organization { get; private set; }
    }
}
