/*
 * Exception for access-rights failures. It carries only a message and exposes the
 * IAccessRightsException marker interface.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.AccessRights
{
    public class AccessRightsException : ApplicationException, IAccessRightsException
    {
        public AccessRightsException(string message)
            : base(message)
        {
        }
    }
}
