/*
 * JSON body of the portal user request; only Id is read.
 */
using System;

namespace KE.API.AbonentsService.PortalUserGetter
{
    public class User
    {
        public Guid Id { get; set; }
    }
}
